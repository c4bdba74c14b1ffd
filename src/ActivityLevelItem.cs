/*
 * Displays one tier of the special event: its required level, reward icon and count, and a
 * progress bar. The tier index selects reward row 1000101 + index, and the bar is full, live or
 * empty depending on how the player's prestige level plus one compares with the tier's level. Once
 * live progress reaches 1, the item pulses and its button starts opening ActivityEndPanel; before
 * that the button does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    public class ActivityLevelItem : MonoBehaviour
    {
        /// <summary>
        /// 等级文本
        /// </summary>
        [SerializeField]
        private Text m_LevelText;

        /// <summary>
        /// 介绍文本
        /// </summary>
        [SerializeField]
        private Text m_DescribeText;

        /// <summary>
        /// 进度文本
        /// </summary>
        [SerializeField]
        private Text m_ProgressText;

        /// <summary>
        /// 奖励数量文本
        /// </summary>
        [SerializeField]
        private Text m_CountText;

        /// <summary>
        /// 进度条
        /// </summary>
        [SerializeField]
        private Image m_ProgressImg;

        /// <summary>
        /// 奖励图片满闪烁背景
        /// </summary>
        [SerializeField]
        private Image m_ItemFullBg;

        /// <summary>
        /// 进度条填满闪烁
        /// </summary>
        [SerializeField]
        private Image m_ProgressAllImg;

        /// <summary>
        /// 奖励图片
        /// </summary>
        [SerializeField]
        private Image m_RewardImg;

        [SerializeField]
        private Button m_Btn;

        /// <summary>
        /// Null until progress is full, so clicks before then are ignored.
        /// </summary>
        private System.Action m_BtnAction;


        public void InitUI(int index)
        {

            var reward_cond = TDActivityRewardTable.GetData(1000101+index);
            int level = reward_cond.conditonValue;
            string iconName = reward_cond.GetItemIconStr();

            m_LevelText.text = level.ToString();
            m_DescribeText.text = string.Format(TDLanguageTable.Get("activity_description1"), level);
            m_ProgressText.text = "0%";
            m_Btn.onClick.AddListener(() =>
            {
                if (m_BtnAction != null)
                {
                    m_BtnAction();
                }
            });
            m_ItemFullBg.enabled = false;
            m_ProgressAllImg.enabled = false;
            m_RewardImg.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(iconName);
            m_CountText.text = TDActivityRewardTable.GetData(1000101 + index).GetCountStr();

            //设置进度条
            int playerLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetPrestigeLevel() + 1; //+1因为是进入该物品生成界面表示已经完成这个目标了
            // playerLevel is the prestige level plus one; with prestige 2 it is 3, so tiers at
            // levels 1 and 2 show full, level 3 shows live progress and level 4 upward stays empty
            // at "0%".
            if (playerLevel > level)
            {
                m_ProgressImg.fillAmount = 1;
                m_ProgressText.text = (m_ProgressImg.fillAmount * 100).ToString("F1") + "%";
            }
            else if (playerLevel == level)
            {
                RefreshProgress();
            }
            else
            {
                m_ProgressImg.fillAmount = 0;
            }
        }

        /// <summary>
        /// 刷新进度
        /// </summary>
        public void RefreshProgress()
        {
            m_ProgressImg.fillAmount = TSingleton<SpecialEventMgr>.S.GetProgress();
            // F1 keeps one decimal, so a progress of 0.456 shows "45.6%".
            m_ProgressText.text = (m_ProgressImg.fillAmount * 100).ToString("F1") + "%";
            if(m_ProgressImg.fillAmount >= 1)
            {
                m_ItemFullBg.enabled = true;
                m_ProgressAllImg.enabled = true;
                // Loops forever between full size and 0.9 every 0.3 seconds to draw attention to
                // the ready reward.
                transform.DOScale(Vector3.one * 0.9f, 0.3f).SetLoops(-1, LoopType.Yoyo);
                m_BtnAction = () =>
                {
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ActivityEndPanel);
                    TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.ActivityTipPanel);
                };
            }
        }
    }
}
