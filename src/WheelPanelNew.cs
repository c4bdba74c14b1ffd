/*
 * Newer lucky wheel panel with the same flow as WheelPanel, plus analytics. On UI init it creates
 * a WheelController bound to its view and to itself, sets localized texts, and wires "no thanks"
 * to log a click, send OnNoThxBtnClicked and hide. The wheel background logs a click and requests
 * a rewarded ad whose result goes to the controller. Each open shows a mask panel, logs the ad
 * scene, hides the no-thanks button until a two-second check, gives one ad spin, and refreshes the
 * effect's sorting order after a short delay. When the hide animation ends, the panel closes
 * itself.
 */
using System.Collections;
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class WheelPanelNew : AbstractAnimPanel
    {
        #region 属性

        [SerializeField] private WheelView m_View;
        [SerializeField] private Button m_NoThxBtn;
        [SerializeField] private Button m_WheelBgBtn;

        [SerializeField] private Text m_NoThxText;
        [SerializeField] private Text m_AdBtnText;

        [SerializeField] private Text m_AdTipText;

        [SerializeField] private SetEffectOrder m_Effect;
        private PlayerInfoData m_Data;
        private WheelController m_Controller;

        #endregion

        #region 初始化

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_Data = TSingleton<GameDataMgr>.S.GetPlayerInfoData();

            m_Controller = new WheelController();
            m_Controller.Init(m_View);
            m_Controller.SetPanel(this);

            m_AdBtnText.text = TDLanguageTable.Get("lucky_adbtn");
            m_NoThxText.text = TDLanguageTable.Get("common_noad");
            m_AdTipText.text = TDLanguageTable.Get("Ad_Tip");

            m_NoThxBtn.onClick.AddListener(() =>
            {
                TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick(UIID.WheelPanelNew.ToString(), "NoThxBtn", "");
                SendEvent(EventID.OnNoThxBtnClicked);
                HideSelfWithAnim();
            });

            m_WheelBgBtn.onClick.AddListener(() =>
            {
                // Clicks during a spin are ignored, so no ad is requested while the wheel turns.
                if (m_Controller.IsRotating)
                {
                    return;
                }
                TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick(UIID.WheelPanelNew.ToString(), "WheelBgBtn", "AdWheel");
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

            TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_AdSceneOpen("AdWheel");
            m_NoThxBtn.gameObject.SetActive(false);
            StartCoroutine(ShowNoThanksBtn());
            // One spin per opening; RefreshUI then sets the ad button from this count and the spin
            // state.
            m_Controller.AdCount = 1;
            m_Controller.RefreshUI();
            
            // The sorting order is refreshed 0.1 seconds after opening rather than at once.
            GetComponent<MonoBehaviour>().CallWithDelay(() => { m_Effect.RefreshSortingOrder(); }, 0.1f);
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
            // If a spin is still running at the two-second mark, the button stays hidden for this
            // opening.
            if (!m_Controller.IsRotating) 
            {
                m_NoThxBtn.gameObject.SetActive(true);
            }
        }
        #endregion
    }
}
