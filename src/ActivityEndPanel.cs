/*
 * Ends the special event by showing either the rewards the player earned or a failure message,
 * with one button that claims them or just closes. Eligibility compares the player's special-event
 * prestige level against reward rows numbered from 1000101 upward, and the first row's condition
 * decides success. Claiming goes through ActivityReward, which applies each reward to player or
 * shop data by its type string. When the hide animation ends, the panel leaves the special event
 * if still inside it, closes the tip panel, broadcasts OnSpecialEventEnd and closes itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    public class ActivityEndPanel : AbstractAnimPanel
    {
        /// <summary>
        /// 标题文本
        /// </summary>
        [SerializeField]
        private Text m_TitleText;

        /// <summary>
        /// 介绍文本
        /// </summary>
        [SerializeField]
        private Text m_DescribeText;

        /// <summary>
        /// 按钮文本
        /// </summary>
        [SerializeField]
        private Text m_ButtonText;

        /// <summary>
        /// 奖励预制体
        /// </summary>
        [SerializeField]
        private GameObject m_ItemPrefab;

        /// <summary>
        /// 领取按钮
        /// </summary>
        [SerializeField]
        private Button m_Btn;

        /// <summary>
        /// 关闭按钮
        /// </summary>
        [SerializeField]
        private Button m_CloseBtn;

        /// <summary>
        /// 奖励容器
        /// </summary>
        [SerializeField]
        private Transform m_ItemsRoot;
        /// <summary>
        /// 失败图片
        /// </summary>
        [SerializeField]
        private Image m_FailImg;

        [SerializeField]
        private Image m_TitleImg;
        /// <summary>
        /// 奖励列表
        /// </summary>
        private List<ActivityReward> m_Rewards;
        /// <summary>
        /// 是否有奖励
        /// </summary>
        private bool m_HasReward;

        /// <summary>
        /// Runs once for the panel, so the title text, close handler and language-specific title
        /// image are set here rather than on each open.
        /// </summary>
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_TitleText.text = TDLanguageTable.Get("activity_time3");
            m_Rewards = new List<ActivityReward>();
            //设置关闭按钮
            m_CloseBtn.onClick.AddListener(() =>
            {
                HideSelfWithAnim();
            });


            // The default image name is kept for Chinese and for any language not listed; each
            // listed language also moves the title text by its own vertical offset.
            string newName = "activity_title_img";
            if (TSingleton<I18Mgr>.S.language == SystemLanguage.Chinese)
            {
                newName = "activity_title_img";
                m_TitleText.rectTransform.anchoredPosition = new Vector3(0, 30, 0);
            }
            else if (TSingleton<I18Mgr>.S.language == SystemLanguage.Japanese)
            {
                newName = "activity_title_img_jp";
                m_TitleText.rectTransform.anchoredPosition = new Vector3(0, -6, 0);
            }
            else if (TSingleton<I18Mgr>.S.language == SystemLanguage.Korean)
            {
                newName = "activity_title_img_ge";
                m_TitleText.rectTransform.anchoredPosition = new Vector3(0, 16, 0);
            }
            else if (TSingleton<I18Mgr>.S.language == SystemLanguage.English)
            {
                newName = "activity_title_img_en";
                m_TitleText.rectTransform.anchoredPosition = new Vector3(0, -3, 0);
            }
            m_TitleImg.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(newName);
            // SetNativeSize sizes the image to the chosen sprite's own dimensions.
            m_TitleImg.SetNativeSize();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            this.OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            //生成奖励图标
            int lastLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().specialEventPrestigeLevel;
            // Success means reaching the condition of row 1000101; if it is not met, no reward
            // item is built at all.
            m_HasReward = lastLevel >= TDActivityRewardTable.GetData(1000101).conditonValue;
            m_FailImg.enabled = !m_HasReward;
            //是否达到领奖条件，以第一个为准
            if (m_HasReward)
            {
                // Walks rows 1000101 through 1000100 + count and grants every tier whose condition
                // is at or below the reached level; with level 5 and tiers needing 3, 5 and 8, two
                // rewards are shown and collected.
                for (int i = 1; i <= TDActivityRewardTable.count; i++)
                {
                    TDActivityReward data = TDActivityRewardTable.GetData(1000100 + i);
                    //如果达到活动等级，生成相应的奖励
                    if (data.conditonValue <= lastLevel)
                    {
                        GameObject rewardItem = Instantiate(m_ItemPrefab, m_ItemsRoot);
                        //设置奖励图标和数量
                        rewardItem.GetComponentInChildren<Image>().sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(data.GetItemIconStr());
                        rewardItem.GetComponentInChildren<Text>().text = data.GetCountStr();
                        // The icon and count are only displayed here; the reward is kept in
                        // m_Rewards and applied only when the button is pressed.
                        ActivityReward reward = new ActivityReward(data.rewardType, data.rewardIValue);
                        m_Rewards.Add(reward);
                    }
                }
                //设置领取按钮

                m_Btn.onClick.AddListener(() =>
                {
                    // Every collected reward is applied before the manager is told the reward was
                    // claimed and the event is marked closed.
                    for (int i = 0; i < m_Rewards.Count; i++)
                    {
                        m_Rewards[i].GetReward();
                    }
                    TSingleton<SpecialEventMgr>.S.OnRewardClaimed();
                    TSingleton<SpecialEventMgr>.S.IsSpecialEventOpen = false;
                    HideSelfWithAnim();
                });
                m_ButtonText.text = TDLanguageTable.Get("activity_button3");
                m_DescribeText.text = string.Format(TDLanguageTable.Get("activity_description3"), TSingleton<GameDataMgr>.S.GetPlayerInfoData().specialEventPrestigeLevel);
            }
            else
            {
                //设置返回按钮
                m_Btn.onClick.AddListener(() =>
                {
                    TSingleton<SpecialEventMgr>.S.IsSpecialEventOpen = false;
                    HideSelfWithAnim();
                });
                // The failure text is filled from prestigeLevel, while the success text above uses
                // specialEventPrestigeLevel.
                m_DescribeText.text = string.Format(TDLanguageTable.Get("activity_description4"), TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel);
                m_ButtonText.text = TDLanguageTable.Get("activity_button5");
            }
        }

        protected override void OnPanelHideComplete()
        {
            // Leaves the special event only if the player is still in it, then closes the tip
            // panel and broadcasts the end before this panel closes.
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                TSingleton<SpecialEventMgr>.S.ExitSpecialEvent();
            }
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.ActivityTipPanel);
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnSpecialEventEnd);
            CloseSelfPanel();
        }
    }

    /// <summary>
    /// 活动奖励
    /// </summary>
    public class ActivityReward
    {
        /// <summary>
        /// 奖励数值
        /// </summary>
        public int rewardValue;

        /// <summary>
        /// 奖励类型
        /// </summary>
        public string rewardType;

        /// <summary>
        /// 构造
        /// </summary>
        public ActivityReward(string reType, int reValue)
        {
            this.rewardType = reType;
            this.rewardValue = reValue;
        }

        /// <summary>
        /// 领取奖励
        /// </summary>
        public void GetReward()
        {
            // The type must match one of four exact strings; any other value, including other
            // casing, grants nothing. Diamonds are added to the player's count, while knife, table
            // and food rewards go through the shop data's purchase handlers with the value as
            // argument.
            if (rewardType == "Diamond")
            {
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum(rewardValue);
            }
            else if (rewardType == "Knife")
            {
                TSingleton<GameDataMgr>.S.GetShopData().OnKnifeBought(rewardValue, false);
            }
            else if (rewardType == "Table")
            {
                TSingleton<GameDataMgr>.S.GetShopData().OnBoardBought(rewardValue);
            }
            else if (rewardType == "Food")
            {
                TSingleton<GameDataMgr>.S.GetShopData().OnFoodBought(rewardValue, false);
            }
        }
    }
}
