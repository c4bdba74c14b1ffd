/*
 * Shows the achievement list and a top area that switches between an overall-progress view and the
 * details of one selected achievement. OnUIInit builds one AchievementItem per achievement in
 * index order, so a position in m_ItemCtrs is the achievement index that OnPanelOpen and
 * HandleEvent look up. Opening the panel subscribes to OnAchievementDone, redraws the top area and
 * resyncs every item's unlocked look; while it stays open, the event handler unlocks single items.
 * m_CurrentItemId and m_CurrentData persist between openings, and an id of 0 selects the overall
 * view.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Qarth;
using DG.Tweening;

namespace SydaTia.Game
{
    public class AchievementPanel : AbstractAnimPanel
    {
        /// <summary>
        /// 关闭按钮
        /// </summary>
        [SerializeField]
        private Button m_CloseBtn;

        /// <summary>
        /// 物品内容容器
        /// </summary>
        [SerializeField]
        private Transform m_ItemContentRoot;

        /// <summary>
        /// 总进度容器
        /// </summary>
        [SerializeField]
        private Transform m_AllProgressRoot;

        /// <summary>
        /// 图标
        /// </summary>
        [SerializeField]
        private Image m_Icon;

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
        /// 总介绍文本
        /// </summary>
        [SerializeField]
        private Text m_AllDescribeText;

        /// <summary>
        /// 全局达成百分比文本
        /// </summary>
        [SerializeField]
        private Text m_GlobalText;

        /// <summary>
        /// 进度图片
        /// </summary>
        [SerializeField]
        private Image m_ProgressImg;

        /// <summary>
        /// 总进度条
        /// </summary>
        [SerializeField]
        private Image m_AllProgressImg;

        /// <summary>
        /// 进度文本
        /// </summary>
        [SerializeField]
        private Text m_ProgressText;

        /// <summary>
        /// 总进度文本
        /// </summary>
        [SerializeField]
        private Text m_AllProgressText;

        /// <summary>
        /// 进度容器
        /// </summary>
        [SerializeField]
        private Transform m_ProgressRoot;

        /// <summary>
        /// item容器
        /// </summary>
        [SerializeField]
        private Transform m_ItemRoot;

        /// <summary>
        /// item预制物体
        /// </summary>
        [SerializeField]
        private GameObject m_ItemObj;

        /// <summary>
        /// 每个成就item的控制脚本
        /// </summary>
        private List<AchievementItem> m_ItemCtrs;

        /// <summary>
        /// 当前成就的物品Id,0代表全成就
        /// </summary>
        private int m_CurrentItemId;

        /// <summary>
        /// 当前成就的数据
        /// </summary>
        private AchievementMgr.AchievementData m_CurrentData;

        /// <summary>
        /// Exposes the selected achievement index; 0 means the overall view is showing.
        /// </summary>
        public int CurrentItemId
        {
            get
            {
                return m_CurrentItemId;
            }
        }

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_TitleText.text = TDLanguageTable.Get("achievement_title");
            m_CloseBtn.onClick.AddListener(() =>
            {
                HideSelfWithAnim();
            });
            m_ItemCtrs = new List<AchievementItem>();
            //生成每个成就item
            GameObject item = null;
            AchievementMgr.AchievementData data;
            // Items are created for indices 0 to count-1, and each list position equals the index
            // passed to Init and GetAchievementData, which later lookups by id depend on.
            int count = TSingleton<AchievementMgr>.S.GetAchievementCount();
            Log.i("Achievement count is: " + count);
            for(int i = 0; i < count; i++)
            {
                item = Instantiate(m_ItemObj, m_ItemRoot);
                data = TSingleton<AchievementMgr>.S.GetAchievementData(i);
                // The panel passes itself so the item has a reference back to it, and the done
                // flag sets the item's starting unlocked look.
                item.GetComponent<AchievementItem>().Init(i, data.isDone, this);
                m_ItemCtrs.Add(item.GetComponent<AchievementItem>());
                Log.i("Achievement item is created: " + data.type.ToString());
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            //监听解锁事件
            RegisterEvent<EventID>(EventID.OnAchievementDone, HandleEvent);
            //刷新显示内容
            RefreshTopContent();
            // Only a selection above 0 is re-marked; the id is not reset on close, so reopening
            // keeps the last selection.
            if (m_CurrentItemId > 0)
            {
                m_ItemCtrs[m_CurrentItemId].CheckSelected();
            }
            // Unlock state is read again on every open because achievements can finish while the
            // panel is closed and the event listener is not registered.
            for (int i = 0; i < m_ItemCtrs.Count; i++)
            {
                m_ItemCtrs[i].CheckUnlock(TSingleton<AchievementMgr>.S.GetAchievementData(i).isDone);
            }
        }

        void HandleEvent(int id, params object[] args)
        {
            switch ((EventID)id)
            {
                case EventID.OnAchievementDone:
                    if (args != null)
                    {
                        // The event's first argument is the finished achievement, and its id is
                        // used directly as the index into m_ItemCtrs.
                        AchievementMgr.AchievementData data = (AchievementMgr.AchievementData)args[0];
                        m_ItemCtrs[data.id].CheckUnlock(true);
                    }
                    break;
            }
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        /// <summary>
        /// 选中物品触发的回调
        /// </summary>
        public void OnSelectedItem(int id)
        {
            // Both the id and its data are stored before RefreshTopContent, which reads
            // m_CurrentData whenever the id is above 0.
            m_CurrentItemId = id;
            m_CurrentData = TSingleton<AchievementMgr>.S.GetAchievementData(m_CurrentItemId);
            if (m_CurrentData == null)
            {
                Log.e("ach item data is null");
            }
            RefreshTopContent();
        }

        /// <summary>
        /// 刷新顶部内容
        /// </summary>
        private void RefreshTopContent()
        {
            // The two views are swapped by scaling to zero or one, so both stay active in the
            // hierarchy while only one is visible.
            if (m_CurrentItemId > 0)
            {
                m_AllProgressRoot.localScale = Vector3.zero;
                m_ItemContentRoot.localScale = Vector3.one;
                RefreshItemContent();
            }
            else
            {
                m_AllProgressRoot.localScale = Vector3.one;
                m_ItemContentRoot.localScale = Vector3.zero;
                RefreshAllProgress();
            }
        }

        /// <summary>
        /// 刷新物品内容
        /// </summary>
        private void RefreshItemContent()
        {
            // The icon name is built from the index, for example id 3 gives "ach_item_3".
            m_Icon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("ach_item_" + m_CurrentItemId);
            m_DescribeText.text = m_CurrentData.description;
            m_ProgressImg.fillAmount = m_CurrentData.CurProgressPercent;

            // A finished achievement hides its progress bar and shows the global finish figure; an
            // unfinished one shows the bar and clears the global text.
            if (m_CurrentData.isDone)
            {
                m_ProgressRoot.localScale = Vector3.zero;
                m_GlobalText.text = string.Format(TDLanguageTable.Get("achievement_finishdata"), m_CurrentData.globalFinish);
            }
            else
            {
                m_ProgressRoot.localScale = Vector3.one;
                m_GlobalText.text = "";
            }
            string finish = m_CurrentData.finishValue;
            string cur = m_CurrentData.curValue.ToString();
            // Coin goals are parsed with the invariant culture so the stored value reads the same
            // under any device locale, then both sides are shortened by MinifyFormat; other types
            // show the raw strings.
            if (m_CurrentData.type == AchievementType.GetCoin)
            {
                finish = StringHelper.MinifyFormat(double.Parse(m_CurrentData.finishValue, CultureInfo.InvariantCulture));
                cur = StringHelper.MinifyFormat(m_CurrentData.curValue);
            }
            m_ProgressText.text = cur + "/" + finish;
        }

        /// <summary>
        /// 刷新全进度
        /// </summary>
        private void RefreshAllProgress()
        {
            m_AllDescribeText.text = TDLanguageTable.Get("AchieveAll_Detail");
            // The denominator is the table count minus one, and multiplying by 1f makes the
            // division floating point; with 21 rows and 10 finished the bar fills to 10/20 = 0.5
            // and the text reads "10/20".
            m_AllProgressImg.fillAmount = TSingleton<AchievementMgr>.S.GetFinishAchievementCount() * 1f / (TDAchievementConfigTable.count - 1);
            m_AllProgressText.text = TSingleton<AchievementMgr>.S.GetFinishAchievementCount() + "/" + (TDAchievementConfigTable.count - 1);
        }

    }
}
