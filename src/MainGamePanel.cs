using DG.Tweening;
using Qarth;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;
using TMPro;
using Spine.Unity;
using HedgehogTeam.EasyTouch;

/// <summary>
/// Main screen panel. It also receives touch callbacks from the input manager so that every touch
/// start shows a click effect.
/// </summary>
public class MainGamePanel : AbstractPanel, SydaTia.Game.IInputObserver
{

    /// <summary>
    /// Not read anywhere in this class.
    /// </summary>
    private Vector3 m_CoinPos = new Vector3(0f, 200f, 0f);
    [SerializeField]
    private ScrollRect m_ScrollView;
    [SerializeField]
    private RectTransform m_TopObj;
    [SerializeField]
    private Button m_SettingBtn;
    [SerializeField]
    private Button m_WheelBtn;
    [SerializeField]
    private Button m_AchievementBtn;
    [SerializeField]
    private Button m_ShopBtn;
    [SerializeField]
    private Button m_UpgradePrestigeBtn;

    [SerializeField]
    private Button m_SpecialEventBtn;
    [SerializeField]
    private Button m_VideoBoostSpeedBtn;
    [SerializeField]
    private Text m_VideoBoostSpeedText;
    [SerializeField]
    private Text m_VideoBoostValueText;
    [SerializeField]
    private Button m_VideoBoostValueBtn;
    [SerializeField]
    private Button m_VideoBoostCriticBtn;
    [SerializeField]
    private Text m_VideoBoostCriticText;
    [SerializeField]
    private GameObject m_BoostSpeedTimeObj;
    [SerializeField]
    private GameObject m_BoostValueTimeObj;
    [SerializeField]
    private GameObject m_BoostCriticTimeObj;
    [SerializeField]
    private GameObject m_OnTrialTimeObj;
    [SerializeField]
    private UnityEngine.UI.Image m_OnTrialIcon;
    [SerializeField]
    private KnifeActiveTip m_KnifeActiveTip;

    private Text m_OnTrialTimeText;
    private Text m_BoostSpeedText;
    private Text m_BoostValueText;
    private Text m_BoostCriticText;
    private Text m_PrestigeLevelText;

    [SerializeField]
    private Text m_CoinNumText;
    [SerializeField]
    private Text m_CoinRatioText;
    [SerializeField]
    private Text m_DiamondNumText;
    [SerializeField]
    private Text m_AchievementText;
    [SerializeField]
    private Text m_OnTrialText;

    [SerializeField]
    private GameObject m_ClickProgressObj1;
    [SerializeField]
    private GameObject m_ClickProgressObj2;
    [SerializeField]
    private Image m_ClickProgressBar;
    [SerializeField]
    private Image m_ClickProgressBar2;

    [SerializeField]
    private Image m_CarrotImage1;
    [SerializeField]
    private Image m_CarrotIamge2;

    [SerializeField]
    private SkeletonGraphic m_BoxSkeletonGraphic;
    [SerializeField]
    private SkeletonGraphic m_BoxSkeletonGraphic2;
    [SerializeField]
    private SkeletonGraphic m_MoneySkeletonGraphic;

    [SerializeField]
    private GameObject m_AddClickCoinTipObj;
    [SerializeField]
    private GameObject m_AddClickDiamondTipObj;
    [SerializeField]
    private MainGameButtonView m_FoodValueBtn;
    [SerializeField]
    private MainGameButtonView m_KnifeSpeedBtn;
    [SerializeField]
    private MainGameButtonView m_OfflineTimeBtn;
    [SerializeField]
    private MainGameButtonView m_KnifeCriticBtn;
    [SerializeField]
    private MainGameButtonView m_KnifeCriticValueBtn;
    [SerializeField]
    private BadgeMgr m_BadgeMgr;

    [SerializeField] private Image m_BuffImg;
    [SerializeField] private Image m_BuffMaskImg;
    [SerializeField] private Text m_BuffTipText;

    [SerializeField] private Transform m_BuffObj;
    [SerializeField] private Transform m_BuffTestPos;
    [SerializeField] private Button m_BuffBtn;

    [SerializeField]
    private Button m_BoxBtn;

    private MainGameButtonController m_FoodValueController;
    private MainGameButtonController m_KnifeSpeedController;
    private MainGameButtonController m_OfflineTimeController;
    private MainGameButtonController m_KnifeCriticController;
    private MainGameButtonController m_KnifeCriticValueController;
    private MainGameButtonController m_KnifeCutWidthController;

    private PlayerInfoData m_PlayerInfoData;
    private BoostSpeedTimerObserver m_BoostSpeedTimeObserver;
    private BoostValueTimerObserver m_BoostValueTimeObserver;
    private BoostCriticTimerObserver m_BoostCriticTimeObserver;
    private FlyBoxTimerObserver m_FlyBoxTimerObserver;
    private MonoBehaviour m_Mono;
    private Canvas m_Canvas;

    /// <summary>
    /// Number of clicks toward the next reward box. It resets to zero when it reaches
    /// m_MaxClickCount.
    /// </summary>
    private int m_CurClickCount = 0;
    /// <summary>
    /// Overwritten by SetClickMaxCount during init, so 10 is only a placeholder until then.
    /// </summary>
    private int m_MaxClickCount = 10;
    /// <summary>
    /// Time.time of the last skill pop-up. It starts at 0, so no pop-up can appear in the first 50
    /// seconds of play.
    /// </summary>
    private float m_LastShowPopSkillPanelTime;

    private Vector3 m_CarrotImage1InitPos;
    private Vector3 m_CarrotImage2InitPos;
    private Vector3 m_BoxSpineInitPos;
    /// <summary>
    /// Set when the tap bar fills. The next box-button press opens the nine-box panel instead of a
    /// random reward and clears this flag.
    /// </summary>
    private bool m_ShowNineBox;
    private bool m_IsBoxBtnClicked = true;

    private int m_NoThxBtnClickedTime = 0;

    /// <summary>
    /// Per-boost accumulators and flags. The countdown text is rewritten about once per 0.9 s
    /// instead of every frame, and each text is cleared only once after its boost ends.
    /// </summary>
    private float m_RefreshBoostSpeedTextTime;
    private bool m_IsBoostSpeedTextSetEmpty = false;
    private float m_RefreshBoostValueTextTime;
    private bool m_IsBoostValueTextSetEmpty = false;
    private float m_RefreshBoostCriticTextTime;
    private bool m_IsBoostCriticTextSetEmpty = false;
    private float m_RefreshOnTrialTextTime;
    private bool m_IsOnTrialTextSetEmpty = false;

    private TextMeshProUGUI m_ClickRewardCoinNumText;
    private TextMeshProUGUI m_ClickRewardDiamondNumText;

    #region ANIM

    /// <summary>
    /// Accumulator for the special-event countdown text, which refreshes on the same 0.9 s rhythm
    /// as the boost timers.
    /// </summary>
    private float m_RefreshActivityLeftTimeTextTime;
    /// <summary>
    /// Built lazily on the first coin change and then restarted or paused, never rebuilt.
    /// </summary>
    private Sequence m_UpgradePrestigeTipTween = null;

    #endregion

    /// <summary>
    /// Order matters here. InitUI caches the child Text components and hides the boost widgets
    /// before the timers and events that touch them are wired up.
    /// </summary>
    protected override void OnUIInit()
    {
        base.OnUIInit();

        InitUI();

        // Any MonoBehaviour on this object works as a host for CallWithDelay.
        m_Mono = GetComponent<MonoBehaviour>();
        m_Canvas = FindObjectOfType<UIRoot>().rootCanvas;
        m_PlayerInfoData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();

        m_FoodValueController = new MainGameButtonController(m_FoodValueBtn, new MainGameButtonFoodValueData(), this.OnFoodValueBtnClicked);
        m_KnifeSpeedController = new MainGameButtonController(m_KnifeSpeedBtn, new MainGameButtonKnifeSpeedData(), this.OnKnifeSpeedBtnClicked);
        m_KnifeCriticController = new MainGameButtonController(m_KnifeCriticBtn, new MainGameButtonKnifeCriticData(), this.OnKnifeCriticBtnClicked);
        m_OfflineTimeController = new MainGameButtonController(m_OfflineTimeBtn, new MainGameButtonOfflineTimeData(), this.OnOfflineBtnClicked);
        // The critic-value button view is driven by cut-width data and the cut-width click
        // handler.
        m_KnifeCriticValueController = new MainGameButtonController(m_KnifeCriticValueBtn, new MainGameButtonKnifeCutWidthData(), this.OnCutWidthBtnClicked);
        if (AbTestActor.IsInGarageSystemTest())
        {
            GetComponent<BadgeMgr>().Init();
        }

        // Registration happens after the controllers are created, because HandleEvent calls into
        // them on coin and prestige events.
        this.RegisterEvents();

        this.SetBoostSpeedTimer();
        this.SetBoostValueTimer();
        this.SetBoostCriticTimer();
        this.SetFlyBoxTimer();

        TSingleton<BoostSpeedMgr>.S.Init();
        TSingleton<BoostValueMgr>.S.Init();
        TSingleton<BoostCriticMgr>.S.Init();
        TSingleton<InputMgr>.S.AddTouchObserver(this);

        // SetClickMaxCount reads m_PlayerInfoData, so it must run after it is assigned above.
        SetClickMaxCount();
        RefreshProgressObj();

        // Start positions are recorded after layout setup so the carrot and box images can be
        // returned to them later.
        m_CarrotImage1InitPos = m_CarrotImage1.transform.position;
        m_CarrotImage2InitPos = m_CarrotIamge2.transform.position;
        m_BoxSpineInitPos = m_BoxSkeletonGraphic2.transform.position;
    }

    private bool m_ActivityTest = false;
    protected override void OnOpen()
    {
        base.OnOpen();

        // The A/B flag is read on every open, and RefreshActivityBtn depends on it. Reading it
        // only at init would freeze the button state.
        m_ActivityTest = AbTestActor.IsSpecialEventOpen();
        RefreshActivityBtn();
    }

    /// <summary>
    /// Shows exactly one of the two tap-progress widgets, depending on the box-segment test.
    /// </summary>
    private void RefreshProgressObj()
    {
        //老虎机宝箱显示
        if (AbTestActor.IsInBoxSegmentTest())
        {
            if (m_ClickProgressObj1.activeSelf)
            {
                m_ClickProgressObj1.gameObject.SetActive(false);
            }
            if (!m_ClickProgressObj2.activeSelf)
            {
                m_ClickProgressObj2.gameObject.SetActive(true);
            }
            // Repeats every 15 seconds with no end (-1) and plays the box's "idle_2" animation,
            // then "idle_1".
            Timer.S.Post2Really((value) =>
            {
                this.PlayClickBoxAnim(m_BoxSkeletonGraphic2, "idle_2", "idle_1");
            }, 15.0f, -1);
        }
        else
        {
            if (!m_ClickProgressObj1.activeSelf)
            {
                m_ClickProgressObj1.gameObject.SetActive(true);
            }
            if (m_ClickProgressObj2.activeSelf)
            {
                m_ClickProgressObj2.gameObject.SetActive(false);
            }
        }
    }

    private void AdjustPanelInIphoneX()
    {

    }

    /// <summary>
    /// Wires the button handlers, localized labels and the initial hidden states. It must run
    /// before anything reads m_BoostSpeedText and the other cached texts.
    /// </summary>
    private void InitUI()
    {
        m_SettingBtn.onClick.AddListener(() =>
        {
            UIMgr.S.OpenPanel(UIID.SettingPanel);
            AudioMgr.S.PlaySound("Sound_ButtonClick");
            DataAnalysisMgr.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "open_setting_panel", "");
        });
        m_ShopBtn.onClick.AddListener(() =>
        {
            UIMgr.S.OpenPanel(UIID.ShopPanel);
            AudioMgr.S.PlaySound("Sound_ButtonClick");
            DataAnalysisMgr.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "open_shop_panel", "");
        });
        // The box button is optional in the layout, so every use of it is null-checked.
        if (m_BoxBtn != null)
        {
            m_BoxBtn.onClick.AddListener(() =>
            {
                m_IsBoxBtnClicked = true;
                // m_ShowNineBox is consumed here. One full tap bar gives one nine-box opening, and
                // the press after that falls back to a random reward.
                if (!m_ShowNineBox)
                {
                    ShowRandomRewardPanel();
                }
                else
                {
                    m_ShowNineBox = false;
                    UIMgr.S.OpenTopPanel(UIID.NineBoxPanel);
                }
                // The button hides itself after one press. RefreshClick does not re-show it.
                m_BoxBtn.gameObject.SetActive(false);
                AudioMgr.S.PlaySound("Sound_ButtonClick");
                DataAnalysisMgr.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "click_box_btn", "");
            });
        }
        m_AchievementBtn.onClick.AddListener(() =>
        {
            UIMgr.S.OpenPanel(UIID.AchievementPanelMod);
            AudioMgr.S.PlaySound("Sound_ButtonClick");
            DataAnalysisMgr.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "open_achievement_panel", "");
        });
        m_UpgradePrestigeBtn.onClick.AddListener(() =>
        {
            TSingleton<HandTipMgr>.S.DontShowPrestigeBtnTip();
            UIMgr.S.OpenPanel(UIID.UpgradePrestigePanel);
            AudioMgr.S.PlaySound("Sound_ButtonClick");
            DataAnalysisMgr.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "open_prestige_panel", "");
        });
        m_SpecialEventBtn.onClick.AddListener(() =>
        {
            this.OnActivityBtnClick();
        });
        m_VideoBoostSpeedBtn.onClick.AddListener(() =>
        {
            // The button hides only when an ad is ready. If none is ready, it stays up and only
            // the click is logged.
            if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
            {
                m_VideoBoostSpeedBtn.gameObject.SetActive(false);
                StartBoostSpeed();
            }
            DataAnalysisMgr.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "open_ad_boostspeed_panel", "boostspeed");
        });
        m_VideoBoostValueBtn.onClick.AddListener(() =>
        {
            if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
            {
                m_VideoBoostValueBtn.gameObject.SetActive(false);
                StartBoostValue();
            }
            DataAnalysisMgr.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "open_ad_boostvalue_panel", "boostvalue");
        });
        m_VideoBoostCriticBtn.onClick.AddListener(() =>
        {
            if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
            {
                m_VideoBoostCriticBtn.gameObject.SetActive(false);
                StartBoostCritic();
            }
            DataAnalysisMgr.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "open_ad_boostcritic_panel", "boostcritic");
        });

        // The quit button is shown only while inside a special event (see ChangeToActivityUI and
        // QuiteActivity).
        m_QuitActivityBtn.gameObject.SetActive(false);

        m_QuitText.text = TDLanguageTable.Get("activity_quite");

        m_QuitActivityBtn.onClick.AddListener(() =>
        {
            TSingleton<SpecialEventMgr>.S.ExitSpecialEvent();
        });

        #region Language

        m_OnTrialText.text = TDLanguageTable.Get("trytime_text");

        m_OnTrialTimeText = m_OnTrialTimeObj.GetComponentInChildren<Text>();
        m_BoostSpeedText = m_BoostSpeedTimeObj.GetComponentInChildren<Text>();
        m_BoostValueText = m_BoostValueTimeObj.GetComponentInChildren<Text>();
        m_BoostCriticText = m_BoostCriticTimeObj.GetComponentInChildren<Text>();
        m_PrestigeLevelText = m_UpgradePrestigeBtn.GetComponentInChildren<Text>();
        m_AchievementText.text = TDLanguageTable.Get("achievement_title");

        #endregion

        m_VideoBoostSpeedBtn.gameObject.SetActive(false);
        // Endless 1.0 to 1.1 pulse on each ad button. The tween keeps running while the button is
        // hidden, so it is not restarted on show.
        m_VideoBoostSpeedBtn.transform.DOScale(Vector3.one * 1.1f, 0.3f).SetLoops(-1, LoopType.Yoyo);
        m_VideoBoostSpeedText.text = TDLanguageTable.Get("maingame_knifeboost");
        m_VideoBoostValueBtn.gameObject.SetActive(false);
        m_VideoBoostValueBtn.transform.DOScale(Vector3.one * 1.1f, 0.3f).SetLoops(-1, LoopType.Yoyo);
        m_VideoBoostValueText.text = TDLanguageTable.Get("maingame_valueboost");
        m_VideoBoostCriticBtn.gameObject.SetActive(false);
        m_VideoBoostCriticBtn.transform.DOScale(Vector3.one * 1.1f, 0.3f).SetLoops(-1, LoopType.Yoyo);
        m_VideoBoostCriticText.text = TDLanguageTable.Get("maingame_criticboost");

        m_AchievementText.text = TDLanguageTable.Get("achievement_title");

        // Countdown widgets stay hidden until the matching Start event arrives in HandleEvent.
        m_BoostSpeedTimeObj.SetActive(false);
        m_BoostValueTimeObj.SetActive(false);
        m_BoostCriticTimeObj.SetActive(false);
        m_OnTrialTimeObj.SetActive(false);

        m_KnifeActiveTip.Init();

        // Both bars start empty. RefreshClick fills bar 2 as count / max.
        m_ClickProgressBar.fillAmount = 0f;
        m_ClickProgressBar2.fillAmount = 0f;

        m_AddClickCoinTipObj.SetActive(false);
        m_AddClickDiamondTipObj.SetActive(false);

        m_MoneySkeletonGraphic.gameObject.SetActive(false);

        if (m_BoxBtn != null)
        {
            m_BoxBtn.gameObject.SetActive(false);
        }
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);

        SetCoinNumText();
        SetDiamondNumText();
        RefreshPrestigeLevel();
        RefreshCoinRatioText();
    }

    private void RegisterEvents()
    {
        EventSystem.S.Register(EventID.OnAddCoinNum, HandleEvent);
        EventSystem.S.Register(EventID.OnAddDiamondNum, HandleEvent);
        EventSystem.S.Register(EventID.OnShowCoinNum, HandleEvent);
        EventSystem.S.Register(EventID.OnShowGarageKitCoinNum, HandleEvent);
        EventSystem.S.Register(EventID.OnBoostSpeedStart, HandleEvent);
        EventSystem.S.Register(EventID.OnBoostSpeedEnd, HandleEvent);
        EventSystem.S.Register(EventID.OnBoostValueStart, HandleEvent);
        EventSystem.S.Register(EventID.OnBoostValueEnd, HandleEvent);
        EventSystem.S.Register(EventID.OnBoostCriticStart, HandleEvent);
        EventSystem.S.Register(EventID.OnBoostCriticEnd, HandleEvent);
        EventSystem.S.Register(EventID.OnUpgradePrestigeLevel, HandleEvent);
        EventSystem.S.Register(EventID.OnMainGameBtnPointDown, HandleEvent);
        EventSystem.S.Register(EventID.OnMainGameBtnPointUp, HandleEvent);
        EventSystem.S.Register(EventID.OnFlyBoxDestroyed, HandleEvent);
        EventSystem.S.Register(EventID.OnCutObj, HandleEvent);
        EventSystem.S.Register(EventID.OnTrialStart, HandleEvent);
        EventSystem.S.Register(EventID.OnTrialEnd, HandleEvent);
        EventSystem.S.Register(EventID.OnGetBoxMoney, HandleEvent);
        EventSystem.S.Register(EventID.OnWatchedAd, HandleEvent);
        EventSystem.S.Register(EventID.OnNoThxBtnClicked, HandleEvent);
        EventSystem.S.Register(EventID.OnDailyBuffMgrInited, HandleEvent);
        EventSystem.S.Register(EventID.OnGetBigBoxMoneyAndDiamond, HandleEvent);
        EventSystem.S.Register(EventID.OnCutNextObj, HandleEvent);
        EventSystem.S.Register(EventID.OnGarageKitBtnClicked, HandleEvent);
        EventSystem.S.Register(EventID.OnEnterSpecialEvent, HandleEvent);
        EventSystem.S.Register(EventID.OnExitSpecialEvent, HandleEvent);
        EventSystem.S.Register(EventID.OnSpecialEventEnd, HandleEvent);
        EventSystem.S.Register(EventID.OnSpecialEventStart, HandleEvent);
        EventSystem.S.Register(EventID.OnRefreshClick, HandleEvent);
        EventSystem.S.Register(EventID.OnScoreIs50, HandleEvent);
    }

    private void UnregisterEvents()
    {
        EventSystem.S.UnRegister(EventID.OnAddCoinNum, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnAddDiamondNum, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnShowCoinNum, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnShowGarageKitCoinNum, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnBoostSpeedStart, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnBoostSpeedEnd, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnBoostValueStart, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnBoostValueEnd, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnBoostCriticStart, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnBoostCriticEnd, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnUpgradePrestigeLevel, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnMainGameBtnPointDown, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnMainGameBtnPointUp, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnFlyBoxDestroyed, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnCutObj, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnTrialStart, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnTrialEnd, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnGetBoxMoney, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnWatchedAd, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnNoThxBtnClicked, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnDailyBuffMgrInited, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnGetBigBoxMoneyAndDiamond, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnCutNextObj, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnGarageKitBtnClicked, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnEnterSpecialEvent, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnExitSpecialEvent, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnSpecialEventEnd, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnSpecialEventStart, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnRefreshClick, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnScoreIs50, HandleEvent);
    }

    /// <summary>
    /// Single dispatcher for every registered event. The switch also has cases for IDs not
    /// registered in RegisterEvents.
    /// </summary>
    private void HandleEvent(int key, params object[] args)
    {
        // Events can still fire while the app shuts down. Returning early avoids touching UI or
        // singletons that may already be gone.
        if (MonoSingleton.isApplicationQuit)
        {
            return;
        }

        switch ((EventID)key)
        {
            case EventID.OnAddCoinNum:
                SetCoinNumText();
                // RefreshBtnBg(false) only updates affordability visuals on a coin change. The
                // full Refresh(true) is kept for prestige and event transitions.
                m_FoodValueController.RefreshBtnBg(false);
                m_KnifeCriticController.RefreshBtnBg(false);
                m_KnifeCriticValueController.RefreshBtnBg(false);
                m_KnifeSpeedController.RefreshBtnBg(false);
                m_OfflineTimeController.RefreshBtnBg(false);
                this.ShowUpgradePrestigeTip();
                if (AbTestActor.IsInGarageSystemTest())
                {
                    m_BadgeMgr.RefreshAllBtnBg();
                }
                break;
            case EventID.OnAddDiamondNum:
                SetDiamondNumText();
                break;
            case EventID.OnCutObj:
                {
                    // args: [0] is the coin amount (double) and [1] is the critic flag. A critic
                    // hit shows the popup at 1.5x scale.
                    double coinNum = (double)args[0];
                    bool isCritic = (bool)args[1];
                    float scale = 1.0f;
                    if (isCritic)
                    {
                        scale = 1.5f;
                    }
                    float deltaZ = TSingleton<WorldController>.S.GetKnifeDeltaPosZ();
                    // The popup sits 100 units below the panel anchor and moves up 100 units per
                    // unit of knife Z offset. Example: deltaZ 0.5 gives y = -100 + 50 = -50.
                    this.PlayCoinRewardEffect(coinNum, GetComponent<RectTransform>().anchoredPosition3D + new Vector3(0, -100.0f + deltaZ * 100.0f), scale, isCritic);
                }
                break;
            case EventID.OnCutNextObj:
                {
                    double coinNum = (double)args[0];
                    // Subtracting (20, -50) moves the popup 20 left and 50 up from the sent
                    // position.
                    Vector3 pos = (Vector3)args[1] - new Vector3(20.0f, -50f);
                    // A non-zero changeTime selects the fixed 0.55 scale branch in
                    // PlayCoinRewardEffect, so the 0.7 passed here is not used.
                    this.PlayCoinRewardEffect(coinNum, pos, 0.7f, false, 1f);
                }
                break;
            case EventID.OnBoostSpeedStart:
                m_BoostSpeedTimeObj.SetActive(true);
                DataAnalysisMgr.S.SatoriEvt_AdSceneOpen("ADBoostSpeed");
                break;
            case EventID.OnBoostSpeedEnd:
                m_BoostSpeedTimeObj.SetActive(false);
                break;
            case EventID.OnBoostValueStart:
                m_BoostValueTimeObj.SetActive(true);
                DataAnalysisMgr.S.SatoriEvt_AdSceneOpen("ADBoostValue");
                break;
            case EventID.OnBoostValueEnd:
                m_BoostValueTimeObj.SetActive(false);
                break;
            case EventID.OnBoostCriticStart:
                m_BoostCriticTimeObj.SetActive(true);
                DataAnalysisMgr.S.SatoriEvt_AdSceneOpen("ADBoostCritic");
                break;
            case EventID.OnBoostCriticEnd:
                m_BoostCriticTimeObj.SetActive(false);
                break;
            // Prestige changes costs and the coin factor, so every skill button is fully refreshed
            // and the coin, prestige and ratio texts are redrawn.
            case EventID.OnUpgradePrestigeLevel:

                SetCoinNumText();
                RefreshPrestigeLevel();
                m_FoodValueController.Refresh(true);
                m_KnifeCriticController.Refresh(true);
                m_KnifeCriticValueController.Refresh(true);
                m_KnifeSpeedController.Refresh(true);
                m_OfflineTimeController.Refresh(true);
                this.RefreshCoinRatioText();
                if (AbTestActor.IsInGarageSystemTest())
                {
                    m_BadgeMgr.RefreshAll();
                }
                break;
            // Entering or leaving an event swaps the UI first, then redraws the same values as a
            // prestige change.
            case EventID.OnEnterSpecialEvent:
                this.ChangeToActivityUI();

                SetCoinNumText();
                RefreshPrestigeLevel();

                m_FoodValueController.Refresh(true);
                m_KnifeCriticController.Refresh(true);
                m_KnifeCriticValueController.Refresh(true);
                m_KnifeSpeedController.Refresh(true);
                m_OfflineTimeController.Refresh(true);
                this.RefreshCoinRatioText();
                if (AbTestActor.IsInGarageSystemTest())
                {
                    m_BadgeMgr.RefreshAll();
                }
                break;
            case EventID.OnExitSpecialEvent:
                this.QuiteActivity();

                SetCoinNumText();
                RefreshPrestigeLevel();

                m_FoodValueController.Refresh(true);
                m_KnifeCriticController.Refresh(true);
                m_KnifeCriticValueController.Refresh(true);
                m_KnifeSpeedController.Refresh(true);
                m_OfflineTimeController.Refresh(true);
                this.RefreshCoinRatioText();
                if (AbTestActor.IsInGarageSystemTest())
                {
                    m_BadgeMgr.RefreshAll();
                }
                break;
            case EventID.OnMainGameBtnPointDown:
                break;
            case EventID.OnMainGameBtnPointUp:
                break;
            case EventID.OnFlyBoxDestroyed:
                this.SetFlyBoxTimer();
                break;
            case EventID.OnScrollStart:
                m_ScrollView.enabled = false;
                break;
            case EventID.OnScrollEnd:
                m_ScrollView.enabled = true;
                break;
            case EventID.OnTrialStart:
                m_OnTrialTimeObj.SetActive(true);
                // args[1] is the knife id, used to look up the trial icon. args[0] is not read
                // here.
                int knifeId = (int)args[1];
                m_OnTrialIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(TDShopConfigTable.GetIconName(knifeId));
                break;
            case EventID.OnTrialEnd:
                m_OnTrialTimeObj.SetActive(false);
                break;
            case EventID.OnShowCoinNum:
                break;
            case EventID.OnGetBoxMoney:
                // Defaults if sent without args: rate 1, reward 0. Otherwise reward = money ×
                // rate, e.g. 500 × 3 = 1500.
                double k = 0;
                int rate = 1;
                if (args != null)
                {
                    double money = (double)args[0];
                    rate = (int)args[1];
                    k = money * rate;
                }
                this.GetClickReward(rate, k);
                break;
            case EventID.OnGetBigBoxMoneyAndDiamond:
                // args: [0] is the coin amount (double) and [1] is the diamond count (int).
                double rewardMoney = (double)args[0];
                int rewardDiamond = (int)args[1];
                this.GetBigBoxReward(rewardMoney, rewardDiamond);
                break;
            case EventID.OnDailyBuffMgrInited:
            case EventID.OnWatchedAd:
                this.RefrshBuffUI();
                break;


            case EventID.OnNoThxBtnClicked:
                OnOnThxBtnClicked();
                break;

            case EventID.OnRefreshClick:
                this.RefreshClick();
                break;

            case EventID.OnSpecialEventEnd:
                RefreshActivityBtn();
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.ActivityTipPanel, null, null);
                break;
            case EventID.OnSpecialEventStart:
                RefreshActivityBtn();
                break;
            case EventID.OnGarageKitBtnClicked:
                {
                    // args[0] arrives as a boxed int and has to be unboxed as int before the enum
                    // cast.
                    SkillType skill = (SkillType)(int)args[0];
                    this.ShowPopSkillPanel(skill);
                }
                break;
            case EventID.OnScoreIs50:
                {
                    // The rate prompt runs only when the cut count is exactly 50.
                    if(TSingleton<GameDataMgr>.S.GetStaticsData().allFoodCutCount == 50)
                    {
                        this.ShowRatePanel();
                    }
                }
                break;
            default:
                break;
        }
    }

    private void OnOnThxBtnClicked()
    {
    }

    /// <summary>
    /// Ad-complete callback. It only resets the no-thanks counter.
    /// </summary>
    private void OnInterAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClickAd, string rewardID)
    {
        m_NoThxBtnClickedTime = 0;
    }

    private void Update()
    {
        this.RefreshBoostLeftTimeText();

#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A))
        {
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum(100);
        }
#endif
        if (Input.GetKeyDown(KeyCode.M))
        {
            UIMgr.S.OpenPanel(UIID.NewRankPanel);
            UIMgr.S.OpenPanel(UIID.BattlePanel);
        }
    }

    /// <summary>
    /// Shown as "x" followed by the prestige factor for the current level.
    /// </summary>
    private void RefreshCoinRatioText()
    {
        m_CoinRatioText.text = "x" + TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetPrestigeLevel()).ToString();
    }

    /// <summary>
    /// For each timed effect, left time &gt; 0 means the text is refreshed after more than 0.9 s
    /// has accumulated. The first value therefore appears up to about 0.9 s after the start.
    /// </summary>
    private void RefreshBoostLeftTimeText()
    {
        if (TSingleton<BoostSpeedMgr>.S.GetLeftTime() > 0)
        {
            m_RefreshBoostSpeedTextTime += Time.deltaTime;
            if (m_RefreshBoostSpeedTextTime > 0.9f)
            {
                m_BoostSpeedText.text = DateFormatHelper.FormatTime(TSingleton<BoostSpeedMgr>.S.GetLeftTime());
                m_RefreshBoostSpeedTextTime = 0f;
            }
            // Clearing the flag lets the text be blanked again the next time this effect ends.
            if (m_IsBoostSpeedTextSetEmpty)
            {
                m_IsBoostSpeedTextSetEmpty = false;
            }
        }
        else
        {
            // The text is blanked once per expiry instead of every frame.
            if (!m_IsBoostSpeedTextSetEmpty)
            {
                m_BoostSpeedText.text = "";
                m_IsBoostSpeedTextSetEmpty = true;
            }
        }

        if (TSingleton<BoostValueMgr>.S.GetLeftTime() > 0)
        {
            m_RefreshBoostValueTextTime += Time.deltaTime;
            if (m_RefreshBoostValueTextTime > 0.9f)
            {
                m_BoostValueText.text = DateFormatHelper.FormatTime(TSingleton<BoostValueMgr>.S.GetLeftTime());
                m_RefreshBoostValueTextTime = 0f;
            }
            if (m_IsBoostValueTextSetEmpty)
            {
                m_IsBoostValueTextSetEmpty = false;
            }
        }
        else
        {
            if (!m_IsBoostValueTextSetEmpty)
            {
                m_BoostValueText.text = "";
                m_IsBoostValueTextSetEmpty = true;
            }
        }

        if (TSingleton<BoostCriticMgr>.S.GetLeftTime() > 0)
        {
            m_RefreshBoostCriticTextTime += Time.deltaTime;
            if (m_RefreshBoostCriticTextTime > 0.9f)
            {
                m_BoostCriticText.text = DateFormatHelper.FormatTime(TSingleton<BoostCriticMgr>.S.GetLeftTime());
                m_RefreshBoostCriticTextTime = 0f;
            }
            if (m_IsBoostCriticTextSetEmpty)
            {
                m_IsBoostCriticTextSetEmpty = false;
            }
        }
        else
        {
            if (!m_IsBoostCriticTextSetEmpty)
            {
                m_BoostCriticText.text = "";
                m_IsBoostCriticTextSetEmpty = true;
            }
        }

        if (TSingleton<OnTrialMgr>.S.GetLeftTime() > 0)
        {
            m_RefreshOnTrialTextTime += Time.deltaTime;
            if (m_RefreshOnTrialTextTime > 0.9f)
            {
                m_OnTrialTimeText.text = DateFormatHelper.FormatTime(TSingleton<OnTrialMgr>.S.GetLeftTime());
                m_RefreshOnTrialTextTime = 0f;
            }
            if (m_IsOnTrialTextSetEmpty)
            {
                m_IsOnTrialTextSetEmpty = false;
            }
        }
        else
        {
            if (!m_IsOnTrialTextSetEmpty)
            {
                m_OnTrialTimeText.text = "";
                m_IsOnTrialTextSetEmpty = true;
            }
        }

        // The event countdown runs only for users in the special-event test group.
        if(m_ActivityTest)
        {
            m_RefreshActivityLeftTimeTextTime += Time.deltaTime;
            if(m_RefreshActivityLeftTimeTextTime >= 0.9f)
            {
                m_RefreshActivityLeftTimeTextTime = 0.0f;
                m_ActivityLeftTimeText.text = string.Format(TDLanguageTable.Get("activity_time1"), (DateFormatHelper.FormatMaxUnitDayOutTwo(TSingleton<SpecialEventMgr>.S.GetLeftTime())));
            }
        }
    }

    private void RefreshPrestigeLevel()
    {
        m_PrestigeLevelText.text = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetPrestigeLevel().ToString();
    }

    /// <summary>
    /// Arms the flying-box timer. The first run waits half the interval: 1.2 min = 72 s, so 36 s.
    /// Later runs wait the full 72 s.
    /// </summary>
    private void SetFlyBoxTimer()
    {
        float baseInterval = 1.2f;
        int totalSec = (int)(baseInterval * 60);
        if (this.m_FlyBoxTimerObserver == null)
        {
            // 72 / 2 is integer division, which already gives 36, so CeilToInt has nothing to
            // round.
            this.m_FlyBoxTimerObserver = new FlyBoxTimerObserver(Mathf.CeilToInt(totalSec / 2));
            this.m_FlyBoxTimerObserver.SetOnFinishAction(this.OnFlyBoxTimerReach);
        }
        else
        {
            this.m_FlyBoxTimerObserver.SetTotalSec(totalSec);
            // The observer is removed before it is re-added, so it never sits twice in the update
            // manager.
            TSingleton<TimeUpdateMgr>.S.RemoveObserver(this.m_FlyBoxTimerObserver);
        }
        this.m_Mono.CallWithDelay(() =>
        {
            TSingleton<TimeUpdateMgr>.S.AddObserver(this.m_FlyBoxTimerObserver);
        }, -1f);
    }

    /// <summary>
    /// With no ad ready, no box is spawned and the timer re-arms for another 72 s. Otherwise the
    /// timer re-arms only when OnFlyBoxDestroyed arrives.
    /// </summary>
    private void OnFlyBoxTimerReach()
    {
        if (TSingleton<AdsMgrExtend>.S.CheckAdsIsReady())
        {
            this.SpawnFlyableBox();
        }
        else
        {
            Log.w("Want to show flyBox, but ad is not ready : " + Time.time);
            SetFlyBoxTimer();
        }
    }

    private void SpawnFlyableBox()
    {
        // The prefab is loaded synchronously on every spawn.
        GameObject item = ResLoader.Allocate("FlyableBox").LoadSync("FlyableBox") as GameObject;
        RectTransform flyObj = GameObject.Instantiate(item, this.transform, false).GetComponent<RectTransform>();
        flyObj.SetParent(base.transform);
        // Spawns at the top edge with a random x. The int Range excludes its upper bound, so x
        // goes from -width/2 up to width/2 - 1.
        flyObj.localPosition = new Vector3(UnityEngine.Random.Range(-UnityEngine.Screen.width / 2, UnityEngine.Screen.width / 2), UnityEngine.Screen.height / 2, 0f);
        flyObj.localEulerAngles = Vector3.zero;
        flyObj.localScale = Vector3.one;
        // Range(0,100) <= 50 matches 51 of 100 values, so type 0 has a 51% chance and type 1 a 49%
        // chance.
        FlyableBox.FlyBoxType flyType = (FlyableBox.FlyBoxType)((UnityEngine.Random.Range(0, 100) <= 50) ? 0 : 1);
        flyObj.GetComponent<FlyableBox>().Fly(this.GetFlyBoxItem(), flyType);
        DataAnalysisMgr.S.SatoriEvt_AdSceneOpen("FlyBox");
    }

    public string GetFlyBoxItem()
    {
        return "";
    }

    /// <summary>
    /// First wait is 120 / 3 = 40 s, and each re-arm waits 120 s. SetTotalSec on the existing
    /// observer resets its length before it is re-added.
    /// </summary>
    private void SetBoostSpeedTimer()
    {
        if (m_BoostSpeedTimeObserver != null)
        {
            m_BoostSpeedTimeObserver.SetTotalSec(120);
        }
        else
        {
            m_BoostSpeedTimeObserver = new BoostSpeedTimerObserver(Mathf.CeilToInt(120 / 3));
            m_BoostSpeedTimeObserver.SetOnFinishAction(this.OnBoostSpeedTimerReach);
        }
        this.m_Mono.CallWithDelay(() =>
        {
            TSingleton<TimeUpdateMgr>.S.AddObserver(m_BoostSpeedTimeObserver);
        }, -1f);
    }

    /// <summary>
    /// The ad button is shown only if an ad is ready and hides itself after 20 s if not pressed.
    /// The timer re-arms on both paths.
    /// </summary>
    private void OnBoostSpeedTimerReach()
    {
        if (TSingleton<AdsMgrExtend>.S.CheckAdsIsReady())
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("BoostSpeedBtnShow");
            this.m_VideoBoostSpeedBtn.gameObject.SetActive(true);
            this.m_Mono.CallWithDelay(() =>
            {
                if (this.m_VideoBoostSpeedBtn.gameObject.activeSelf)
                {
                    this.m_VideoBoostSpeedBtn.gameObject.SetActive(false);
                }
            }, 20.0f);
        }
        else
        {
            Log.w("Want to show boost speed btn, but ad is not ready : " + Time.time);
        }
        SetBoostSpeedTimer();
    }

    /// <summary>
    /// First wait is 240 / 3 = 80 s, and each re-arm waits 240 s.
    /// </summary>
    private void SetBoostValueTimer()
    {
        if (m_BoostValueTimeObserver != null)
        {
            m_BoostValueTimeObserver.SetTotalSec(240);
        }
        else
        {
            // Integer division: 240 / 3 = 80 exactly.
            m_BoostValueTimeObserver = new BoostValueTimerObserver(Mathf.CeilToInt(240 / 3));
            m_BoostValueTimeObserver.SetOnFinishAction(this.OnBoostValueTimerReach);
        }
        this.m_Mono.CallWithDelay(() =>
        {
            TSingleton<TimeUpdateMgr>.S.AddObserver(m_BoostValueTimeObserver);
        }, -1f);
    }

    private void OnBoostValueTimerReach()
    {
        if (TSingleton<AdsMgrExtend>.S.CheckAdsIsReady())
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("BoostValueBtnShow");
            this.m_VideoBoostValueBtn.gameObject.SetActive(true);
            this.m_Mono.CallWithDelay(() =>
            {
                if (this.m_VideoBoostValueBtn.gameObject.activeSelf)
                {
                    this.m_VideoBoostValueBtn.gameObject.SetActive(false);
                }
            }, 20.0f);
        }
        else
        {
            Log.w("Want to show boost value btn, but ad is not ready : " + Time.time);
        }
        SetBoostValueTimer();
    }

    /// <summary>
    /// First wait is a third of BOOST_CRITIC_INTERVAL, rounded down by integer division, and each
    /// re-arm waits the full interval.
    /// </summary>
    private void SetBoostCriticTimer()
    {
        if (m_BoostCriticTimeObserver != null)
        {
            m_BoostCriticTimeObserver.SetTotalSec(Define.BOOST_CRITIC_INTERVAL);
        }
        else
        {
            m_BoostCriticTimeObserver = new BoostCriticTimerObserver(Mathf.CeilToInt(Define.BOOST_CRITIC_INTERVAL / 3));
            m_BoostCriticTimeObserver.SetOnFinishAction(this.OnBoostCriticTimerReach);
        }
        this.m_Mono.CallWithDelay(() =>
        {
            TSingleton<TimeUpdateMgr>.S.AddObserver(m_BoostCriticTimeObserver);
        }, -1f);
    }

    private void OnBoostCriticTimerReach()
    {
        if (TSingleton<AdsMgrExtend>.S.CheckAdsIsReady())
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("BoostCriticBtnShow");
            this.m_VideoBoostCriticBtn.gameObject.SetActive(true);
            this.m_Mono.CallWithDelay(() =>
            {
                if (this.m_VideoBoostCriticBtn.gameObject.activeSelf)
                {
                    this.m_VideoBoostCriticBtn.gameObject.SetActive(false);
                }
            }, 20.0f);
        }
        else
        {
            Log.w("Want to show boost critic btn, but ad is not ready : " + Time.time);
        }
        SetBoostCriticTimer();
    }

    private void StartBoostSpeed()
    {
        PlayBoostSpeedVideo();
    }

    /// <summary>
    /// Ad readiness is checked again because it can change between the button click and this call.
    /// </summary>
    private void PlayBoostSpeedVideo()
    {
        if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
        {
            TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
            AdDisplayer.Builder()
                .SetForceShow(true)
                .SetOnAdShowResultCallback(this.OnAdBoostSpeedDone)
                .SetPlacementID("MainReward")
                .Show("ADBoostSpeed");
        }
    }

    /// <summary>
    /// Rewards only when the ad was both shown and rewarded. Skipped or failed ads grant nothing
    /// and do not count toward the daily buff.
    /// </summary>
    private void OnAdBoostSpeedDone(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
    {
        if (isShowSuccess && isRewardSuccess)
        {
            TSingleton<DailyBuffMgr>.S.AddAdCount();
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount();
            // The speed boost starts before the confirm panel opens. The achievement is credited
            // only from the panel's callback.
            TSingleton<BoostSpeedMgr>.S.InitBoost();
            int upgradeValue = AbTestActor.GeBoostSpeedTestValue();
            UIMgr.S.OpenTopPanel(UIID.ConfirmPanel, null, new ConfirmPanelData("", "effect_active_knifespeed", TDLanguageTable.Get("effect_active_knifespeed_title"), string.Format(TDLanguageTable.Get("effect_active_knifespeed_detail"), upgradeValue), "", () =>
            {
                TSingleton<AchievementMgr>.S.OnUseSpeedBoost();
            }, null));
        }
    }

    private void StartBoostValue()
    {
        PlayBoostValueVideo();
    }

    private void PlayBoostValueVideo()
    {
        if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
        {
            TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
            AdDisplayer.Builder()
                .SetForceShow(true)
                .SetOnAdShowResultCallback(this.OnAdBoostValueDone)
                .SetPlacementID("MainReward")
                .Show("ADBoostValue");
        }
    }

    /// <summary>
    /// Unlike the speed boost, the value boost starts after the confirm panel is requested. The
    /// detail text is formatted with 120.
    /// </summary>
    private void OnAdBoostValueDone(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
    {
        if (isShowSuccess && isRewardSuccess)
        {
            TSingleton<DailyBuffMgr>.S.AddAdCount();
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount();
            UIMgr.S.OpenTopPanel(UIID.ConfirmPanel, null, new ConfirmPanelData("", "effect_active_foodvalue", TDLanguageTable.Get("effect_active_foodvalue_title"), string.Format(TDLanguageTable.Get("effect_active_foodvalue_detail"), 120), "", () =>
            {
                TSingleton<AchievementMgr>.S.OnUseGoldBoost();
            }, null));
            TSingleton<BoostValueMgr>.S.InitBoost();
        }
    }

    private void StartBoostCritic()
    {
        PlayCriticValueVideo();
    }

    private void PlayCriticValueVideo()
    {
        if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
        {
            TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
            AdDisplayer.Builder()
                .SetForceShow(true)
                .SetOnAdShowResultCallback(this.OnAdBoostCriticDone)
                .SetPlacementID("MainReward")
                .Show("ADBoostCritic");
        }
    }

    private void OnAdBoostCriticDone(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
    {
        if (isShowSuccess && isRewardSuccess)
        {
            TSingleton<DailyBuffMgr>.S.AddAdCount();
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount();
            // The critic detail text is formatted with 90.
            UIMgr.S.OpenTopPanel(UIID.ConfirmPanel, null, new ConfirmPanelData("", "effect_active_critic", TDLanguageTable.Get("effect_active_critic_title"), string.Format(TDLanguageTable.Get("effect_active_critic_detail"), 90), "", () =>
            {
                TSingleton<AchievementMgr>.S.OnUseCriticBoost();
            }, null));
            TSingleton<BoostCriticMgr>.S.InitBoost();
        }
    }

    /// <summary>
    /// The player data is fetched lazily in case a coin event arrives before OnUIInit assigns it.
    /// </summary>
    private void SetCoinNumText()
    {
        if (m_PlayerInfoData == null)
        {
            m_PlayerInfoData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
        }
        m_CoinNumText.text = StringHelper.MinifyFormat(m_PlayerInfoData.GetCoinNum());
    }

    private void SetDiamondNumText()
    {
        m_DiamondNumText.text = m_PlayerInfoData.GetDiamondNum().ToString();
    }

    /// <summary>
    /// One-shot review request stored in PlayerPrefs. Once the flag is 1, the prompt never shows
    /// again on this device.
    /// </summary>
    private void ShowRatePanel()
    {
        if(PlayerPrefs.GetInt(IS_RATE_PANEL_SHOWED, 0) == 1)
        {
            return;
        }
        else
        {
            PlayerPrefs.SetInt(IS_RATE_PANEL_SHOWED, 1);
            TMonoSingleton<RateMgr>.S.RequestReview();
        }
    }
    private string IS_RATE_PANEL_SHOWED = "is_rate_panel_showed";

    /// <summary>
    /// Upgrade handlers follow one pattern. Check coins against the cost of the current level,
    /// subtract that cost, then raise the level. The cost must be read before the level rises, or
    /// the next level's price would be charged.
    /// </summary>
    private void OnFoodValueBtnClicked()
    {
        if (m_PlayerInfoData.GetCoinNum() >= m_FoodValueController.GetUpgradeCost())
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");

            m_PlayerInfoData.AddCoinNum(-m_FoodValueController.GetUpgradeCost());
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddFoodValueLevel();

            //统计
            int level = m_PlayerInfoData.GetFoodValueLevel();

            TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.FoodValue);
            ShowPopSkillPanel(SkillType.FoodValue);
            // Analytics fire only on every 10th food-value level (see DataLogPropertyLevel).
            this.DataLogPropertyLevel(10, level, "FoodValueLevel");
        }
        else
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
            this.ShowNotEnoughCoinTip();
        }
        DataAnalysisMgr.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "food_value_level_up", "");
    }

    private void OnOfflineBtnClicked()
    {
        if (m_PlayerInfoData.GetCoinNum() >= m_OfflineTimeController.GetUpgradeCost())
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");

            m_PlayerInfoData.AddCoinNum(-m_OfflineTimeController.GetUpgradeCost());
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddOfflineLevel();
            TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.OfflineTime);
            ShowPopSkillPanel(SkillType.OfflineTime);

            //统计
            int level = m_PlayerInfoData.offlineTimeLevel;

            this.DataLogPropertyLevel(5, level, "OfflineLevel");
        }
        else
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
            this.ShowNotEnoughCoinTip();
        }
        DataAnalysisMgr.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "offline_level_up", "");
    }

    private void OnKnifeEnduraceBtnClicked()
    {
        
    }

    private void OnKnifeSpeedBtnClicked()
    {
        if (m_PlayerInfoData.GetCoinNum() >= m_KnifeSpeedController.GetUpgradeCost())
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");

            m_PlayerInfoData.AddCoinNum(-m_KnifeSpeedController.GetUpgradeCost());
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddKnifeSpeedLevel();
            // Knife speed is the only upgrade that broadcasts its change, so listeners outside the
            // panel can update.
            EventSystem.S.Send(EventID.OnUpgradeKinfeSpeedLevel);
            TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.KnifeSpeed);
            ShowPopSkillPanel(SkillType.KnifeSpeed);

            //统计
            int level = m_PlayerInfoData.knifeSpeedLevel;

            // Knife-speed levels are logged every level (delta 1). Offline levels are logged every
            // 5.
            this.DataLogPropertyLevel(1, level, "KnifeSpeedLevel");
        }
        else
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
            this.ShowNotEnoughCoinTip();
        }
        DataAnalysisMgr.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "knife_speed_level_up", "");
    }

    private void OnKnifeCriticBtnClicked()
    {
        if (m_PlayerInfoData.GetCoinNum() >= m_KnifeCriticController.GetUpgradeCost())
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");

            m_PlayerInfoData.AddCoinNum(-m_KnifeCriticController.GetUpgradeCost());
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddKnifeCriticLevel();
            TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.CriticRate);
            ShowPopSkillPanel(SkillType.CriticRate);

            //统计
            int level = m_PlayerInfoData.GetKnifeCriticLevel();

            this.DataLogPropertyLevel(10, level, "KnifeCriticLevel");
        }
        else
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
            this.ShowNotEnoughCoinTip();
        }
        DataAnalysisMgr.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "knife_critic_level_up", "");
    }

    private void OnCutWidthBtnClicked()
    {
        if (m_PlayerInfoData.GetCoinNum() >= m_KnifeCriticValueController.GetUpgradeCost())
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");

            m_PlayerInfoData.AddCoinNum(-m_KnifeCriticValueController.GetUpgradeCost());
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCutWidthLevel();
            TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.CutWidth);
            ShowPopSkillPanel(SkillType.CutWidth);

            //统计
            int level = m_PlayerInfoData.GetCutWidthLevel();

            this.DataLogPropertyLevel(10, level, "FoodSizeLevel");
        }
        else
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
            this.ShowNotEnoughCoinTip();
        }
        DataAnalysisMgr.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "cut_width_level_up", "");
    }

    private void OnCriticValueBtnClicked()
    {
        if (m_PlayerInfoData.GetCoinNum() >= m_KnifeCriticValueController.GetUpgradeCost())
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");

            m_PlayerInfoData.AddCoinNum(-m_KnifeCriticValueController.GetUpgradeCost());
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCriticValueLevel();
            TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.CriticValue);
            ShowPopSkillPanel(SkillType.CriticValue);
            this.DataLogPropertyLevel(10, m_PlayerInfoData.criticValueLevel, "CriticValueLevel");
        }
        else
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
            this.ShowNotEnoughCoinTip();
        }
    }

    /// <summary>
    /// Opens the skill pop-up at most once per 50 s, and only when the player cannot afford the
    /// next batch of levels for that skill.
    /// </summary>
    private void ShowPopSkillPanel(SkillType skill)
    {
        if (NeedToShowPopSkillPanel(skill))
        {
            m_LastShowPopSkillPanelTime = Time.time;
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.PopSkillPanel, null, skill);
        }
    }

    /// <summary>
    /// True when more than 50 s have passed since the last pop-up and the coins fall short of the
    /// multi-level cost.
    /// </summary>
    private bool NeedToShowPopSkillPanel(SkillType skill)
    {
        bool inInterval = Time.time - m_LastShowPopSkillPanelTime > 50f;
        bool isEnough = this.IsUpgradeLevelsMoneyEnough(skill);
        return inInterval && !isEnough;
    }

    /// <summary>
    /// Number of levels priced together for the pop-up check. Example: CriticRate at level 7 prices
    /// levels 7 to 22. Unknown skills give 0 levels, so the cost is 0 and no pop-up opens.
    /// </summary>
    private int GetSkillUpgradeCount(SkillType skillType)
    {
        int ret = 0;
        if (skillType == SkillType.CriticRate)
        {
            ret = 15;
        }
        else if (skillType == SkillType.CriticValue)
        {
            ret = 10;
        }
        else if (skillType == SkillType.FoodValue)
        {
            ret = 20;
        }
        else if (skillType == SkillType.KnifeSpeed)
        {
            ret = 2;
        }
        else if (skillType == SkillType.OfflineTime)
        {
            ret = 5;
        }
        else if (skillType == SkillType.GarageKit1 || skillType == SkillType.GarageKit2 || skillType == SkillType.GarageKit3 || skillType == SkillType.GarageKit4 ||
            skillType == SkillType.GarageKit5 || skillType == SkillType.GarageKit6 || skillType == SkillType.GarageKit7 || skillType == SkillType.GarageKit8)
        {
            ret = 20;
            // The garage kit right after the badge manager's highest unlocked kit uses the smaller
            // batch of 10.
            if ((int)skillType == TMonoSingleton<BadgeMgr>.S.CurUnlockedIndex + (int)SkillType.GarageKit1)
            {
                ret = 10;
            }
        }
        return ret;
    }

    private bool IsUpgradeLevelsMoneyEnough(SkillType skill)
    {
        double cost = 0;
        int levels = GetSkillUpgradeCount(skill);
        if(skill == SkillType.CriticRate)
        {
            int level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetKnifeCriticLevel();
            cost = TDKnifeCriticTable.GetUpgradeLevelsCost(level, level + levels);
        }
        else if(skill == SkillType.CriticValue)
        {
            int level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().criticValueLevel;
            cost = TDCriticValueTable.GetUpgradeLevelsCost(level, level + levels);
        }
        else if(skill == SkillType.KnifeSpeed)
        {
            int level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel;
            cost = TDKnifeSpeedTable.GetUpgradeLevelsCost(level, level + levels);
        }
        else if(skill == SkillType.FoodValue)
        {
            int level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetFoodValueLevel();
            cost = TDFoodValueTable.GetUpgradeLevelsCost(level, level + levels);
        }
        else if(skill == SkillType.OfflineTime)
        {
            int level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().offlineTimeLevel;
            cost = TDOfflineTimeTable.GetUpgradeLevelsCost(level, level + levels);
        }
        else if (skill == SkillType.GarageKit1)
        {
            int level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit1Level();
            cost = TDGarageKit1ConfigTable.GetUpgradeLevelsCost(level, level + levels);
        }
        else if (skill == SkillType.GarageKit2)
        {
            int level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit2Level();
            cost = TDGarageKit2ConfigTable.GetUpgradeLevelsCost(level, level + levels);
        }
        else if (skill == SkillType.GarageKit3)
        {
            int level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit3Level();
            cost = TDGarageKit3ConfigTable.GetUpgradeLevelsCost(level, level + levels);
        }
        else if (skill == SkillType.GarageKit4)
        {
            int level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit4Level();
            cost = TDGarageKit4ConfigTable.GetUpgradeLevelsCost(level, level + levels);
        }
        else if (skill == SkillType.GarageKit5)
        {
            int level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit5Level();
            cost = TDGarageKit5ConfigTable.GetUpgradeLevelsCost(level, level + levels);
        }
        else if (skill == SkillType.GarageKit6)
        {
            int level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit6Level();
            cost = TDGarageKit6ConfigTable.GetUpgradeLevelsCost(level, level + levels);
        }
        else if (skill == SkillType.GarageKit7)
        {
            int level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit7Level();
            cost = TDGarageKit7ConfigTable.GetUpgradeLevelsCost(level, level + levels);
        }
        else if (skill == SkillType.GarageKit8)
        {
            int level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit8Level();
            cost = TDGarageKit8ConfigTable.GetUpgradeLevelsCost(level, level + levels);
        }
        // Cost stays 0 for skills not listed above, which always counts as enough.
        return TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum() >= cost;
    }

    private void ShowNotEnoughCoinTip()
    {
        TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ToastPanel, new object[]
        {
            TDLanguageTable.Get("common_nogold")
        });
    }

    /// <summary>
    /// With changeTime 0 the caller's scale is used with a final scale of 1. Any other changeTime
    /// uses a fixed 0.55 for both and ignores the scale argument.
    /// </summary>
    private void PlayCoinRewardEffect(double coinNum, Vector3 pos, float scale = 1.0f, bool iscritic = false, float changeTime = 0f)
    {
        GameObject obj = TMonoSingleton<EffectMgr>.S.SpawnCoinReward(iscritic);
        // The popup is parented beside this panel, not under it.
        obj.transform.SetParent(base.transform.parent);
        CoinReward coinReward = obj.GetComponent<CoinReward>();
        if (changeTime == 0f)
        {
            coinReward.ShowCoinRewardEffect(pos, coinNum, scale, iscritic, 0f, 1f);
        }
        else
        {
            coinReward.ShowCoinRewardEffect(pos, coinNum, 0.55f, iscritic, changeTime, 0.55f);
        }
    }

    public Text CoinNumText
    {
        get
        {
            return this.m_CoinNumText;
        }
        set
        {
            this.m_CoinNumText = value;
        }
    }

    /// <summary>
    /// Pulses the prestige button and starts the hand tip while coins cover the next prestige
    /// level. Prestige 13 and above never shows the tip.
    /// </summary>
    private void ShowUpgradePrestigeTip()
    {
        int currentPrestige = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetPrestigeLevel();
        bool show = false;
        if (currentPrestige < 13)
        {
            double coinNum = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum();
            double upgradeCost = TDPrestigeConfigTable.GetUpgradeCost(currentPrestige + 1);
            show = coinNum >= upgradeCost;
        }
        // The looping 1.0 → 1.2 → 1.0 pulse (0.4 s per loop) is created once and reused.
        if(m_UpgradePrestigeTipTween == null)
        {
            m_UpgradePrestigeTipTween = DOTween.Sequence();
            m_UpgradePrestigeTipTween.Append(m_UpgradePrestigeBtn.transform.DOScale(1.2f, 0.2f));
            m_UpgradePrestigeTipTween.Append(m_UpgradePrestigeBtn.transform.DOScale(1.0f, 0.2f));
            m_UpgradePrestigeTipTween.SetLoops(-1);
        }
        if(show)
        {
            if(!this.m_UpgradePrestigeTipTween.IsPlaying())
            {
                this.m_UpgradePrestigeTipTween.Restart();
            }
            //show hand tip
            TSingleton<HandTipMgr>.S.WaitToStartPrestigeBtnTip(m_UpgradePrestigeBtn.GetComponent<RectTransform>());
        }
        else
        {
            // Scale is reset when pausing so the button does not freeze mid-pulse.
            this.m_UpgradePrestigeBtn.transform.localScale = Vector3.one;
            if (this.m_UpgradePrestigeTipTween.IsPlaying())
            {
                this.m_UpgradePrestigeTipTween.Pause();
            }
        }
    }

    /// <summary>
    /// Tap target = 80% of the smaller of (150 + 30 per box already earned) and (300 + 100 per
    /// prestige above 1). Example: prestige 1 with 0 boxes gives min(150, 300) = 150, so the target
    /// is 120. The box test triples it to 360.
    /// </summary>
    private void SetClickMaxCount()
    {
        int prestigeLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetPrestigeLevel();
        int clickRewardTime = m_PlayerInfoData.clickRewardTime;
        int clickRewardTimeCount = 150 + clickRewardTime * 30;
        int prestigeLevelCount = 300 + (prestigeLevel - 1) * 100;
        m_MaxClickCount = Mathf.Min(clickRewardTimeCount, prestigeLevelCount);
        float off = 0.8f;
        // The cast truncates. Example: 175 × 0.8 = 140, and 173 × 0.8 = 138.4 becomes 138.
        m_MaxClickCount = (int)(m_MaxClickCount * off);
        if (AbTestActor.IsInBoxSegmentTest())
        {
            m_MaxClickCount = 3 * m_MaxClickCount;
        }
    }

    /// <summary>
    /// Called once per tap. The small-box checks use ==, so the count must advance by exactly one
    /// per call or a threshold can be skipped.
    /// </summary>
    private void RefreshClick()
    {
        m_CurClickCount++;
        m_ClickProgressBar2.fillAmount = (float)m_CurClickCount / (float)m_MaxClickCount;
        // Small boxes drop at one third and two thirds of the target, using integer division. With
        // a target of 120 that is taps 40 and 80.
        if (m_CurClickCount == m_MaxClickCount / 3 || m_CurClickCount == m_MaxClickCount * 2 / 3)
        {
            if (m_CurClickCount == m_MaxClickCount / 3)
            {
                this.m_CarrotImage1.gameObject.SetActive(false);
            }
            if (m_CurClickCount == m_MaxClickCount * 2 / 3)
            {
                this.m_CarrotIamge2.gameObject.SetActive(false);
            }
            TSingleton<GoldBoxMgr>.S.ShouldShowBox = true;
            TSingleton<GoldBoxMgr>.S.type = 1;
            EventSystem.S.Send(EventID.OnGoldStateIn);
        }
        else if (m_CurClickCount >= m_MaxClickCount)
        {
            m_IsBoxBtnClicked = false;
            m_CurClickCount = 0;
            this.m_ShowNineBox = true;
            TSingleton<GoldBoxMgr>.S.ShouldShowBox = true;
            TSingleton<GoldBoxMgr>.S.type = 2;
            EventSystem.S.Send(EventID.OnGoldStateIn);
            this.m_CarrotImage1.gameObject.SetActive(true);
            this.m_CarrotIamge2.gameObject.SetActive(true);
            this.m_PlayerInfoData.AddClickRewardTime();
            SetClickMaxCount();
        }
    }

    /// <summary>
    /// Picks a box reward from a roll of 0–99. Below 40 (40%) gives money, 40–69 (30%) gives the
    /// wheel, and 70–99 (30%) gives a trial.
    /// </summary>
    public static void ShowRandomRewardPanel()
    {
        int rd = UnityEngine.Random.Range(0, 100);
        if (rd < 40)
        {
            if (AbTestActor.IsMoneyBoxChange())
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxRewardMoneyPanelNew);
                return;
            }
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxRewardMoneyPanel);
        }
        else if (rd < 70)
        {
            if (AbTestActor.IsWheelChange())
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxWheelPanelNew);
                return;
            }
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxWheelPanel);
        }
        else
        {
            bool isShopHaveLockItem = TSingleton<GameDataMgr>.S.GetShopData().HaveLockedFood() || TSingleton<GameDataMgr>.S.GetShopData().HaveLockedKnife();
            // The trial reward falls back to money when a food or knife trial is already running
            // or nothing in the shop is still locked.
            if (TSingleton<OnTrialMgr>.S.IsFoodOnTrial() || TSingleton<OnTrialMgr>.S.IsKnifeOnTrial() || !isShopHaveLockItem)
            {
                if (AbTestActor.IsMoneyBoxChange())
                {
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxRewardMoneyPanelNew);
                    return;
                }
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxRewardMoneyPanel);
            }
            else
            {
                if (AbTestActor.IsTrialChange())
                {
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxTryNewPanelNew);
                    return;
                }
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxTryNewPanel);
            }
        }
    }

    private void PlayClickBoxAnim(SkeletonGraphic skeleton, string animName, string endName)
    {
        // Plays animName once, then endName once when it completes. Nothing loops unless the
        // caller repeats it.
        skeleton.AnimationState.SetAnimation(0, animName, false).Complete += entry =>
         {
             skeleton.AnimationState.SetAnimation(0, endName, false);
         };
    }

    private void PlayMoneyBgAnim()
    {
        m_MoneySkeletonGraphic.gameObject.SetActive(true);
        m_MoneySkeletonGraphic.AnimationState.SetAnimation(0, "cool", false);
    }

    private void SetUIInSpecialEvent(bool enter)
    {
        m_ShopBtn.gameObject.SetActive(!enter);
        m_DiamondNumText.transform.parent.gameObject.SetActive(!enter);
    }

    /// <summary>
    /// Sends five progress steps of 0.2, one every 0.2 s, for a total of 1.0, then closes the logo
    /// panel after another 0.2 s (1.2 s in all).
    /// </summary>
    private IEnumerator OpenSpecialEventCor()
    {
        yield return new WaitForSeconds(0.2f);
        EventSystem.S.Send(EventID.OnUpdateLoadProgress, 0.2f);

        yield return new WaitForSeconds(0.2f);
        EventSystem.S.Send(EventID.OnUpdateLoadProgress, 0.2f);

        yield return new WaitForSeconds(0.2f);
        EventSystem.S.Send(EventID.OnUpdateLoadProgress, 0.2f);

        yield return new WaitForSeconds(0.2f);
        EventSystem.S.Send(EventID.OnUpdateLoadProgress, 0.2f);

        yield return new WaitForSeconds(0.2f);
        EventSystem.S.Send(EventID.OnUpdateLoadProgress, 0.2f);
        yield return new WaitForSeconds(0.2f);
        UIMgr.S.ClosePanelAsUIID(UIID.LogoPanel);
    }

    /// <summary>
    /// A rate of 3 is clamped to 2 for the coin animation only. The reward amount is already
    /// multiplied.
    /// </summary>
    private void GetClickReward(int rate, double reward)
    {
        if(rate == 3)
        {
            rate = 2;
        }
        TMonoSingleton<CoinSpawnMgr>.S.StartSpawnCoins(rate);
        // Coins are credited 2 s later, after the spawn animation plays. Leaving the screen before
        // then delays the credit rather than skipping it.
        this.m_Mono.CallWithDelay(() =>
        {
            this.PlayMoneyBgAnim();
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(reward);
            this.ShowClickCoinNumTip(reward, 0);
            DataAnalysisMgr.S.SatoriEvt_AcquireToken("Coin", reward.ToString(), "SmallBox");
        }, 2.0f);
    }

    private void GetBigBoxReward(double money, int diamond)
    {
        TMonoSingleton<CoinSpawnMgr>.S.StartSpawnCoinsAndDiamonds();
        this.m_Mono.CallWithDelay(() =>
        {
            this.PlayMoneyBgAnim();
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(money);
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum(diamond);
            this.ShowClickCoinNumTip(money, diamond);
            DataAnalysisMgr.S.SatoriEvt_AcquireToken("Coin", money.ToString(), "BigBox");
            DataAnalysisMgr.S.SatoriEvt_AcquireToken("Diamond", diamond.ToString(), "BigBox");
        }, 2.0f);
    }

    /// <summary>
    /// The TMP text components are found on first use and cached. The tips and the money animation
    /// are hidden again 1.5 s later.
    /// </summary>
    private void ShowClickCoinNumTip(double reward, int diamond)
    {
        m_AddClickCoinTipObj.SetActive(true);
        if (m_ClickRewardCoinNumText == null)
        {
            m_ClickRewardCoinNumText = m_AddClickCoinTipObj.GetComponentInChildren<TextMeshProUGUI>();
        }
        m_ClickRewardCoinNumText.text = "+" + StringHelper.MinifyFormat(reward);
        // The diamond tip shows only for a positive diamond count, so small-box rewards show only
        // the coin tip.
        if (diamond > 0)
        {
            m_AddClickDiamondTipObj.SetActive(true);
            if (m_ClickRewardDiamondNumText == null)
            {
                m_ClickRewardDiamondNumText = m_AddClickDiamondTipObj.GetComponentInChildren<TextMeshProUGUI>();
            }
            m_ClickRewardDiamondNumText.text = "+" + diamond;
        }
        this.m_Mono.CallWithDelay(() =>
        {
            m_AddClickCoinTipObj.SetActive(false);
            m_AddClickDiamondTipObj.SetActive(false);
            m_MoneySkeletonGraphic.gameObject.SetActive(false);
        }, 1.5f);
    }

    /// <summary>
    /// Logs only when level is a multiple of delta. Example: delta 10 at level 20 with prestige 3
    /// sends "p3-20".
    /// </summary>
    private void DataLogPropertyLevel(int delta, int level, string name)
    {
        if (level % delta == 0)
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent(name, "p" + m_PlayerInfoData.GetPrestigeLevel().ToString() + "-" + level.ToString());
        }
    }

    private void RefrshBuffUI()
    {
        // The mask covers the part not yet earned. Progress 0.25 gives a fill of 0.75.
        m_BuffMaskImg.fillAmount = 1 - TSingleton<DailyBuffMgr>.S.GetBuffProgress;
        if (TSingleton<DailyBuffMgr>.S.GetBuffProgress < 1)
        {
            m_BuffTipText.text = string.Format(TDLanguageTable.Get("dailybuff_lefttip"), TSingleton<DailyBuffMgr>.S.GetLeftAdCount);
        }
        else
        {
            m_BuffTipText.text = TSingleton<DailyBuffMgr>.S.GetBuffContent;
        }
    }

    /// <summary>
    /// Button states: hidden outside the test group or when no event is open. After the event ends,
    /// it shows "claim" only if an unclaimed reward exists. During the event, it shows "in event"
    /// when inside, or "enter" otherwise.
    /// </summary>
    private void RefreshActivityBtn()
    {
        if(!m_ActivityTest)
        {
            m_SpecialEventBtn.gameObject.SetActive(false);
            return;
        }
        if (TSingleton<SpecialEventMgr>.S.IsSpecialEventOpen)
        {
            m_SpecialEventBtn.gameObject.SetActive(true);
            if (TSingleton<SpecialEventMgr>.S.IsActivityEnd)
            {
                if (TSingleton<SpecialEventMgr>.S.IsRewardClaimed)
                {
                    m_SpecialEventBtn.gameObject.SetActive(false);
                    this.m_ActivityBtnAction = null;
                }
                else
                {
                    if (TSingleton<SpecialEventMgr>.S.IsHaveReward())
                    {
                        m_ActivityBtnText.text = TDLanguageTable.Get("activity_banner_name3");
                        m_ActivityBtnAction = () =>
                        {
                            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.ActivityEndPanel, null, null);
                        };
                    }
                    else
                    {
                        m_SpecialEventBtn.gameObject.SetActive(false);
                        this.m_ActivityBtnAction = null;
                    }
                }
            }
            else
            {
                if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
                {
                    m_ActivityBtnText.text = TDLanguageTable.Get("activity_banner_name2");
                    m_ActivityBtnAction = () =>
                    {
                        TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.ActivityTipPanel, null, null);
                    };
                }
                else
                {
                    m_ActivityBtnText.text = TDLanguageTable.Get("activity_banner_name1");
                    m_ActivityBtnAction = () =>
                    {
                        TSingleton<SpecialEventMgr>.S.EnterSpecialEvent();
                    };
                }
            }
        }
        else
        {
            m_SpecialEventBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The action can be null when the button was hidden, so a late click does nothing.
    /// </summary>
    private void OnActivityBtnClick()
    {
        if(this.m_ActivityBtnAction != null)
        {
            this.m_ActivityBtnAction();
        }
    }

    /// <summary>
    /// Fades and runs the loading coroutine, then swaps shop and settings for the quit button.
    /// QuiteActivity reverses this.
    /// </summary>
    private void ChangeToActivityUI()
    {
        TMonoSingleton<UIMgr>.S.OpenPanel(UIID.FadePanel);
        TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
        this.StartCoroutine(this.OpenSpecialEventCor());
        DataAnalysisMgr.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "click_special_event_btn", "");

        this.m_QuitActivityBtn.gameObject.SetActive(true);
        this.m_ShopBtn.gameObject.SetActive(false);
        this.m_SettingBtn.gameObject.SetActive(false);
        this.RefreshActivityBtn();
    }

    private void QuiteActivity()
    {
        TMonoSingleton<UIMgr>.S.OpenPanel(UIID.FadePanel);
        TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
        this.StartCoroutine(this.OpenSpecialEventCor());

        this.m_QuitActivityBtn.gameObject.SetActive(false);
        this.m_ShopBtn.gameObject.SetActive(true);
        this.m_SettingBtn.gameObject.SetActive(true);
        this.RefreshActivityBtn();
    }

    #region ACTIVITY
    [SerializeField]
    private Button m_QuitActivityBtn;
    [SerializeField]
    private Text m_ActivityBtnText;
    [SerializeField]
    private Text m_ActivityLeftTimeText;
    [SerializeField]
    private Text m_QuitText;

    private Action m_ActivityBtnAction;
    #endregion

    public void On_TouchStart(Gesture gesture)
    {
        // The touch's screen position is converted to world space through the canvas camera so the
        // effect appears under the finger.
        TMonoSingleton<EffectMgr>.S.ShowUIEffectInPanel("ClickEffect", m_Canvas.worldCamera.ScreenToWorldPoint(gesture.startPosition), 0.5f, transform, 10000);
    }

    public void On_TouchDown(Gesture gesture)
    {
    }

    public void On_TouchUp(Gesture gesture)
    {
    }

    public void On_Swipe(Gesture gesture)
    {
    }

    public void On_Drag(Gesture gesture, bool isTouchStartFromUI)
    {
    }

    public void On_LongTap(Gesture gesture)
    {
    }
}
