/*
 * Shows the special event's info: remaining time, description, title art and a row of
 * ActivityLevelItem tiers. Whether the player is already inside the event decides the main button:
 * it either just hides the panel or enters the event first. The first showing plays an effect and
 * records that the tip was shown, which changes the button label for later instances. Update
 * rewrites the countdown about every 0.9 seconds while the panel exists.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class ActivityTipPanel : AbstractAnimPanel
    {
        /// <summary>
        /// 标题
        /// </summary>
        [SerializeField]
        private Text m_TitleText;

        /// <summary>
        /// 时间文本
        /// </summary>
        [SerializeField]
        private Text m_TimeText;

        /// <summary>
        /// 介绍文本
        /// </summary>
        [SerializeField]
        private Text m_TipText;

        /// <summary>
        /// 按钮文本
        /// </summary>
        [SerializeField]
        private Text m_BtnText;

        /// <summary>
        /// 按钮
        /// </summary>
        [SerializeField]
        private Button m_Btn;

        /// <summary>
        /// 关闭按钮
        /// </summary>
        [SerializeField]
        private Button m_CloseBtn;

        /// <summary>
        /// 活动物品
        /// </summary>
        [SerializeField]
        private ActivityLevelItem[] m_Items;

        /// <summary>
        /// 标题图
        /// </summary>
        [SerializeField]
        private Image m_TitleImg;
        /// <summary>
        /// 按钮操作回调
        /// </summary>
        private System.Action m_BtnAction;
        /// <summary>
        /// Seconds accumulated since the countdown text was last written.
        /// </summary>
        private float m_RefreshTimeTextTime;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_CloseBtn.onClick.AddListener(() =>
            {
                HideSelfWithAnim();
            });
            m_Btn.onClick.AddListener(() => 
            {
                if (m_BtnAction != null)
                {
                    m_BtnAction();
                }
            });
            m_TipText.text = TDLanguageTable.Get("activity_description2");
            // Read once at init, so the label reflects whether the tip had been shown before this
            // panel instance was set up.
            if (TSingleton<SpecialEventMgr>.S.IsTipPanelShowed)
            {
                m_BtnText.text = TDLanguageTable.Get("activity_button5");
            }
            else
            {
                m_BtnText.text = TDLanguageTable.Get("activity_button2");
            }

            // Same language choice as the end panel, but here the time text is moved instead of
            // the title text.
            string newName = "activity_title_img";
            if (TSingleton<I18Mgr>.S.language == SystemLanguage.Chinese)
            {
                newName = "activity_title_img";
                m_TimeText.rectTransform.anchoredPosition = new Vector3(0, 30, 0);
            }
            else if (TSingleton<I18Mgr>.S.language == SystemLanguage.Japanese)
            {
                newName = "activity_title_img_jp";
                m_TimeText.rectTransform.anchoredPosition = new Vector3(0, -6, 0);
            }
            else if (TSingleton<I18Mgr>.S.language == SystemLanguage.Korean)
            {
                newName = "activity_title_img_ge";
                m_TimeText.rectTransform.anchoredPosition = new Vector3(0, 16, 0);
            }
            else if (TSingleton<I18Mgr>.S.language == SystemLanguage.English)
            {
                newName = "activity_title_img_en";
                m_TimeText.rectTransform.anchoredPosition = new Vector3(0, -3, 0);
            }
            m_TitleImg.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(newName);
            m_TitleImg.SetNativeSize();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            this.OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            // Checked before OnTipPanelShowed is called below, so the spark effect plays only on
            // the first showing.
            if (!TSingleton<SpecialEventMgr>.S.IsTipPanelShowed)
            {
                TMonoSingleton<EffectMgr>.S.ShowUIEffectInPanel("spark_effect", transform.position + new Vector3(0, 4f, 0), 10f, transform);
            }
            m_TimeText.text = string.Format(TDLanguageTable.Get("activity_time1"), DateFormatHelper.FormatMaxUnitDayOutTwo(TSingleton<SpecialEventMgr>.S.GetLeftTime()));
            if (!TSingleton<SpecialEventMgr>.S.IsTipPanelShowed)
            {
                TSingleton<SpecialEventMgr>.S.OnTipPanelShowed();
            }
            // Inside the event the button only closes; outside it, it enters the event and then
            // closes.
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                m_BtnAction = () =>
                {
                    HideSelfWithAnim();
                };
            }
            else
            {
                m_BtnAction = () =>
                {
                    TSingleton<SpecialEventMgr>.S.EnterSpecialEvent();
                    HideSelfWithAnim();
                };
            }
            // Each serialized item gets its array position as tier index, so item i shows reward
            // row 1000101 + i.
            for (int i = 0; i < m_Items.Length; i++)
            {
                m_Items[i].InitUI(i);
            }
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        private void Update()
        {
            m_RefreshTimeTextTime += Time.deltaTime;
            // The timer is reset to 0 rather than reduced by 0.9, so the leftover fraction is
            // dropped and updates land slightly more than 0.9 seconds apart.
            if (m_RefreshTimeTextTime >= 0.9f)
            {
                m_RefreshTimeTextTime = 0;
                m_TimeText.text = string.Format(TDLanguageTable.Get("activity_time1"), DateFormatHelper.FormatMaxUnitDayOutTwo(TSingleton<SpecialEventMgr>.S.GetLeftTime()));
            }
        }
    }
}
