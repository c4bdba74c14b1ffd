/*
 * Shows a money reward from a box, with a pulsing button that offers a rewarded ad to triple the
 * payout, or a delayed decline button. OnPanelOpen computes the base reward and sets the
 * multiplier to 1. A successful ad in OnAdComplete raises the multiplier to 3. Both exits hide the
 * panel, and OnPanelHideComplete then sends OnGetBoxMoney with the reward and the multiplier and
 * closes the panel.
 */
using System.Collections;
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class BoxRewardMoneyPanelNew : AbstractAnimPanel
	{
		[SerializeField]
		Text m_MoneyText;

		[SerializeField]
		Text m_AdBtnText;

		[SerializeField]
		Text m_AdTipText;

		[SerializeField]
		Text m_NoThxText;

		[SerializeField]
		Button m_NoThxBtn;
		[SerializeField]
		Button m_AdMoneyRateBtn;

		double m_Reward;
		/// <summary>
		/// 1 when the player declines, 3 after a successful ad. OnPanelHideComplete reads it.
		/// </summary>
		int m_Rate = 1;

		protected override void OnUIInit()
		{
			base.OnUIInit();

			m_AdBtnText.text = TDLanguageTable.Get("treasurebox_adbtn");
			m_NoThxText.text = TDLanguageTable.Get("common_noad");
			m_AdTipText.text = TDLanguageTable.Get("Ad_Tip");

			// Loops forever, scaling between full size and 0.8 every half second and back, to draw
			// the eye to the ad button.
			m_AdMoneyRateBtn.transform.DOScale(Vector3.one * 0.8F, 0.50F).SetLoops(-1, LoopType.Yoyo);

			m_NoThxBtn.onClick.AddListener(() =>
			{
				SendEvent< EventID > (EventID.OnNoThxBtnClicked);
				HideSelfWithAnim();
			});

			m_AdMoneyRateBtn.onClick.AddListener(() =>
			{
				#region 【AD】 激励视频

				// With no ad ready, the click returns at once and nothing else happens.
				if (!TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
					return;

				TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");

				AdDisplayer.Builder()
					.SetForceShow(true)
					.SetOnAdShowResultCallback(OnAdComplete)
					.SetPlacementID("MainReward")
					.Show("BoxMoneyRate");
					

				#endregion
			});
		}

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);
			
			OpenDependPanel<EngineUI>(EngineUI.MaskPanel, -1, null);

			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_AdSceneOpen("BoxMoneyRate");
			m_NoThxBtn.gameObject.SetActive(false);

			// Reactivates the decline button, which was hidden on the previous line, after two
			// seconds.
			StartCoroutine(ShowNoThanksBtn());
			
			// The value lies between 300 and 479, since the int overload excludes the upper bound.
			var amount = UnityEngine.Random.Range(300, 480);

			var foodValue = TDFoodValueTable.GetCutValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetFoodValueLevel());
			var prestige=TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetPrestigeLevel());
			// Example: a food value of 300, a prestige factor of 1.5 and an amount of 400 give 300
			// / 1.5 * 1.5 * 400 = 120000.
			m_Reward = foodValue / 1.5 * prestige * amount;

			// Cleared on every opening so that a tripled rate from a previous ad does not persist.
			m_Rate = 1;
			m_MoneyText.text = StringHelper.MinifyFormat(m_Reward);
		}

		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			// Both the decline path and the ad path arrive here, so this one send covers either
			// outcome.
			TSingleton<EventSystem>.S.Send< EventID >(EventID.OnGetBoxMoney, m_Reward,m_Rate);
			CloseSelfPanel();
		}

		private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick,
			string rewardId)
		{
			if (isShowSuccess && isRewardSuccess)
			{
				TSingleton<DailyBuffMgr>.S.AddAdCount();
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount();
				// This is set before HideSelfWithAnim because the value is read only once the hide
				// completes.
				m_Rate = 3;
				HideSelfWithAnim();
			}
		}


		IEnumerator ShowNoThanksBtn()
		{
			yield return new WaitForSeconds(2f);
			// Unlike the other reward panel, the button simply appears here, with no color fade on
			// its text.
			m_NoThxBtn.gameObject.SetActive(true);
		}
	}
}
