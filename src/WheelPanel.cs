/*
 * Lucky wheel panel. On UI init it creates a WheelController bound to its view and to itself, sets
 * the title and tip texts, and wires two buttons. "No thanks" sends OnNoThxBtnClicked and hides
 * with animation. The wheel background requests a rewarded ad whose result goes to the
 * controller's OnAdComplete. Each open shows a mask panel, hides the no-thanks button, starts a
 * two-second coroutine that may reveal it, and gives the controller one ad spin. When the hide
 * animation ends, the panel closes itself.
 */
using System.Collections;
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class WheelPanel : AbstractAnimPanel
    {
        #region 属性

        [SerializeField] private WheelView m_View;
        [SerializeField] private Button m_NoThxBtn;
        [SerializeField] private Button m_WheelBgBtn;
        [SerializeField] private Text m_TipText;
        [SerializeField] private Text m_TitleText;
        private PlayerInfoData m_Data;
        private WheelController m_Controller;

        #endregion

        #region 初始化

        private DayCheckHelper m_DayCheckHelper;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_Data = TSingleton<GameDataMgr>.S.GetPlayerInfoData();

            m_Controller = new WheelController();
            m_Controller.Init(m_View);
            m_Controller.SetPanel(this);
            
            
            m_DayCheckHelper = new DayCheckHelper();
            
            m_TitleText.text = TDLanguageTable.Get("luckybox_title");
            m_TipText.text = TDLanguageTable.Get("common_noad");

            m_NoThxBtn.onClick.AddListener(() =>
            {
                SendEvent(EventID.OnNoThxBtnClicked);
                HideSelfWithAnim();
            });

            m_WheelBgBtn.onClick.AddListener(() =>
            {
                // Clicks during a spin are ignored, so no second ad can be requested while the
                // wheel turns.
                if (m_Controller.IsRotating)
                {
                    return;
                }
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("c_click_ad", "AdWheel");
                if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
                {
                    // Disabled before the ad shows, so repeated taps cannot request more ads.
                    m_WheelBgBtn.interactable = false;
                    TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                    AdDisplayer.Builder().SetForceShow(true).SetOnAdShowResultCallback(m_Controller.OnAdComplete).SetPlacementID(
                        "MainReward").Show("AdWheel");
                }
            });
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("LuckyWheelPanelShow");
            m_NoThxBtn.gameObject.SetActive(false);
            StartCoroutine(ShowNoThanksBtn());
            // One spin per opening; RefreshUI then enables the controller's ad button only while
            // no spin runs.
            m_Controller.AdCount = 1;
            m_Controller.RefreshUI();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        private void HandleEvent(int id, params object[] param)
        {
        }

        private void RefreshUI()
        {

        }

        private void ShowNoThxBtn()
        {
            m_NoThxBtn.transform.localScale = Vector3.zero;
            this.CallWithDelay(() =>
            {
                if (!m_Controller.IsRotating)
                {
                    m_NoThxBtn.transform.localScale = Vector3.one;
                }
            }, 2);
        }
        IEnumerator ShowNoThanksBtn()
        {
            yield return new WaitForSeconds(2);
            // If a spin is still running after two seconds, both the button and the title color
            // change are skipped and are not retried.
            if (!m_Controller.IsRotating) 
            {

                // Tweens the title to this RGB color over one second.
                m_TitleText.DOColor(new Color(183 / 255f, 92 / 255f, 45 / 255f), 1);
                m_NoThxBtn.gameObject.SetActive(true);
            }
        }
        #endregion
    }
}
