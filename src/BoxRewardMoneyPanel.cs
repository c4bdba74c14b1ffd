/*
 * Shows a money reward from a box and lets the player either decline it or watch a rewarded ad to
 * triple it. OnPanelOpen computes the base reward and resets the multiplier to 1. A successful ad
 * in OnAdComplete sets the multiplier to 3 and then starts the hide animation. Both exits end in
 * HideSelfWithAnim, so OnPanelHideComplete is where OnGetBoxMoney is sent with the reward and the
 * multiplier before the panel closes.
 */
using System.Collections;
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class BoxRewardMoneyPanel : AbstractAnimPanel
	{
		[SerializeField]
		Text m_TitleText;
		[SerializeField]
		Text m_MoneyText;

		[SerializeField]
		Text m_AdBtnText;

		[SerializeField]
		Text m_NoThxText;

		[SerializeField]
		Button m_NoThxBtn;
		[SerializeField]
		Button m_AdMoneyRateBtn;

		/// <summary>
		/// Base money for this opening, computed in OnPanelOpen. The multiplier is sent alongside
		/// it rather than applied here.
		/// </summary>
		double m_Reward;
		/// <summary>
		/// Payout multiplier: 1 when the player declines, 3 after a rewarded ad that succeeds.
		/// </summary>
		int m_Rate = 1;

		protected override void OnUIInit()
		{
			base.OnUIInit();

			m_TitleText.text = TDLanguageTable.Get("treasurebox_title");
			m_AdBtnText.text = TDLanguageTable.Get("treasurebox_adbtn");
			m_NoThxText.text = TDLanguageTable.Get("common_noad");
			m_NoThxBtn.onClick.AddListener(() =>
			{
				SendEvent< EventID > (EventID.OnNoThxBtnClicked);
				HideSelfWithAnim();
			});

			m_AdMoneyRateBtn.onClick.AddListener(() =>
			{
				#region 【AD】 激励视频

				// If no ad is ready, the click does nothing: no sound plays, no ad shows and the
				// panel stays open.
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

			// The decline button was deactivated on the line above, and this coroutine reactivates
			// it two seconds later.
			StartCoroutine(ShowNoThanksBtn());
			
			// The int overload excludes the maximum, so amount falls between 300 and 479.
			var amount = UnityEngine.Random.Range(300, 480);

			var foodValue = TDFoodValueTable.GetCutValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetFoodValueLevel());
			var prestige=TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetPrestigeLevel());
			// Example: a food value of 150, a prestige factor of 2 and an amount of 300 give 150 /
			// 1.5 * 2 * 300 = 60000.
			m_Reward = foodValue / 1.5 * prestige * amount;

			// Resetting here keeps a 3 from an earlier ad from carrying into this opening.
			m_Rate = 1;
			m_MoneyText.text = StringHelper.MinifyFormat(m_Reward);
		}

		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			// This runs whichever button started the hide, so the reward is reported together with
			// the final multiplier.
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
				// This must be set before the hide starts, because OnPanelHideComplete reads it
				// when sending the reward.
				m_Rate = 3;
				HideSelfWithAnim();
			}
		}

		private void ShowNoThxBtn()
		{
			m_NoThxBtn.transform.localScale = Vector3.zero;
			this.CallWithDelay(() =>
			{
				m_NoThxBtn.transform.localScale = Vector3.one;
			}, 2f);
		}

		IEnumerator ShowNoThanksBtn()
		{
			yield return new WaitForSeconds(2f);

			// Fades the decline text to a new color over one second as the button appears.
			m_NoThxText.DOColor(new Color(183f / 255f, 92f / 255f, 45 / 255f), 1f);
			m_NoThxBtn.gameObject.SetActive(true);
		}
	}
}
