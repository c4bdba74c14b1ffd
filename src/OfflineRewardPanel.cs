/*
 * Shows the offline-earnings popup and credits coins when it closes, scaled by the multiplier the
 * player picked. OnPanelOpen takes the base reward and the offline seconds from its arguments and
 * fills the texts. Each button sets m_Rate (close 1, ad 2, diamonds 3) and starts the hide
 * animation; the ad path does this only from its result callback. OnPanelHideBegin pays
 * m_OffLineReward * m_Rate inside a coin-trail callback, and OnPanelHideComplete may open the
 * activity tip before closing the panel.
 */
using DG.Tweening;
using SydaTia.Game;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

public class OfflineRewardPanel : AbstractAnimPanel
{
	[SerializeField]
	private Text m_TitleText;

	[SerializeField]
	private Text m_TimeText;

	[SerializeField]
	private Text m_DescribeText;

	[SerializeField]
	private Text m_MoneyText;

	[SerializeField]
	private Text m_AdBtnText;

	[SerializeField]
	private Text m_DiamondBtnText;

	[SerializeField]
	private Text m_DiamondTipText;

	[SerializeField]
	private Button m_AdRateBtn;

	[SerializeField]
	private Button m_DiamondRateBtn;

	[SerializeField]
	private Button m_CloseBtn;

	private double m_OffLineReward;
	private double m_OfflineSecs;
	/// <summary>
	/// Multiplier applied to the base reward at hide time. It is 1 unless a button handler changes
	/// it.
	/// </summary>
	private int m_Rate = 1;

	protected override void OnUIInit()
	{
		base.OnUIInit();
		Init();
	}

	private void Init()
	{
		// When no ad is ready, the click only logs the analytics event and the panel stays open.
		// The rate and the hide come later, from OnAdComplete.
		m_AdRateBtn.onClick.AddListener(delegate
		{
			if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
			{
				TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
				AdDisplayer.Builder().SetForceShow(true)
						.SetOnAdShowResultCallback(OnAdComplete)
						.SetPlacementID("MainReward")
						.Show("OfflineBonus");
			}

			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick(UIID.OfflinePanel.ToString(),
																		"ad_offline_rate",
																		"OfflineBonus");
		});

		m_DiamondRateBtn.onClick.AddListener(delegate
		{
			PlayerInfoData playerInfoData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
			// Spends 20 diamonds for triple coins. For example, 25 diamonds leaves 5, and a reward
			// of 1000 pays 3000. With fewer than 20 diamonds a toast is shown and the panel stays
			// open.
			if (playerInfoData.GetDiamondNum() >= 20)
			{
				playerInfoData.AddDiamondNum(-20);
				m_Rate = 3;
				TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
				HideSelfWithAnim();
			}
			else
			{
				TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.ToastPanel, null, TDLanguageTable.Get("common_nodiamond"));
			}

			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick(UIID.OfflinePanel.ToString(),
																		"diamond_offline_rate",
																		"");
		});

		m_CloseBtn.onClick.AddListener(delegate
		{
			m_Rate = 1;
			TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
			HideSelfWithAnim();

			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick(UIID.OfflinePanel.ToString(),
																		"close_offline_panel",
																		"");
		});
	}

	protected override void OnPanelOpen(params object[] args)
	{
		base.OnPanelOpen(args);

		OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

		TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_AdSceneOpen("OfflineBonus");
		// args[0] must be a boxed double. If args[1] is null, m_OfflineSecs keeps its earlier
		// value, which is zero on the first open.
		m_OffLineReward = (double)args[0];
		if (args[1] != null)
		{
			m_OfflineSecs = (double)args[1];
		}
		InitUI();
	}

	private void InitUI()
	{
		m_TitleText.text = TDLanguageTable.Get("offline_title");
		m_TimeText.text = DateFormatHelper.FormatRemainTime((long)m_OfflineSecs);
		m_DescribeText.text = TDLanguageTable.Get("offline_tip");
		m_MoneyText.text = StringHelper.MinifyFormat(m_OffLineReward);
		// The appended 2 and 3 match the rates that the ad path and the diamond path set.
		m_AdBtnText.text = TDLanguageTable.Get("offline_button") + 2.ToString();
		m_DiamondBtnText.text = string.Format(TDLanguageTable.Get("offline_diamondbutton"), 20);
		m_DiamondTipText.text = TDLanguageTable.Get("offline_button") + 3.ToString();
	}

	private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
	{
		// Only an ad that was both shown and rewarded doubles the coins. Otherwise the panel stays
		// open for another choice.
		if (isShowSuccess && isRewardSuccess)
		{
			TSingleton<DailyBuffMgr>.S.AddAdCount(1);
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount(1);
			m_Rate = 2;
			HideSelfWithAnim();
		}
	}

	protected override void OnPanelHideBegin()
	{
		base.OnPanelHideBegin();
		TMonoSingleton<EffectMgr>.S.ShowRewardTrailEffect("MoneyEffect",
			transform.position, TMonoSingleton<EffectMgr>.S.moneyPos, delegate
			{
				// The credit and the analytics event use the same product, read when the callback
				// runs, so m_Rate must be set before HideSelfWithAnim is called.
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(m_OffLineReward * m_Rate);
				TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_AcquireToken("Coin", (m_OffLineReward * m_Rate).ToString(),
																			"OfflinePanel");
				TMonoSingleton<EffectMgr>.S.ShowUIEffectInPanel("top_effect", TMonoSingleton<EffectMgr>.S.moneyPos,
																0.5f, transform, m_SortingOrder + 1);
			});
	}

	protected override void OnPanelHideComplete()
	{
		base.OnPanelHideComplete();
		// The activity tip opens only while the special event is open and its tip has not been
		// shown yet.
		if (!TSingleton<SpecialEventMgr>.S.IsTipPanelShowed && TSingleton<SpecialEventMgr>.S.IsSpecialEventOpen)
		{
			TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.ActivityTipPanel, null, null);
		}
		CloseSelfPanel();
	}
}
