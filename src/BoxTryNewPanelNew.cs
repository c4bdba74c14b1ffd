/*
 * Offers a timed trial of one randomly chosen locked food or knife item in exchange for a rewarded
 * ad, with a pulsing ad button and a particle effect. OnPanelOpen picks the item and shows its
 * icon, and it also moves the particles behind the panel after a short delay. A successful ad
 * starts the trial through OnTrialMgr with the chosen type and id, then hides the panel. Declining
 * logs the click, sends OnNoThxBtnClicked and hides the panel. Hiding then closes the panel.
 */
using System.Collections;
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class BoxTryNewPanelNew : AbstractAnimPanel
	{
		
		[SerializeField]
		Text m_AdText;

		[SerializeField]
		Text m_AdTipText;

		[SerializeField]
		Text m_NoThxText;
		[SerializeField]
		Image m_Icon;
		[SerializeField]
		Button m_AdBtn;
		[SerializeField]
		Button m_NoThxBtn;

		[SerializeField]
		private  Renderer m_ParticleRender;

		/// <summary>
		/// Id of the offered item. It is set on open and passed to StartOnTrial after the ad.
		/// </summary>
		private int m_Id;
		private ShopItemType m_ItemType;

		protected override void OnUIInit()
		{
			base.OnUIInit();

			int trialTime = AbTestActor.GeTrialTestValue();
			// The trial length comes from an A/B test value and fills the placeholder in the
			// localized label.
			m_AdText.text = string.Format(TDLanguageTable.Get("try_btn"), trialTime);
			// German text gets a smaller font so the longer label fits on the button.
			if (TSingleton<I18Mgr>.S.language == SystemLanguage.German)
			{
				m_AdText.fontSize = 23;
			}
			
			m_AdTipText.text=TDLanguageTable.Get("Ad_Tip");
			m_NoThxText.text = TDLanguageTable.Get("common_noad");

			// Runs a looping yoyo scale between 1 and 0.8, each half taking half a second.
			m_AdBtn.transform.DOScale(Vector3.one * 0.8F, 0.50F).SetLoops(-1, LoopType.Yoyo);

			m_AdBtn.onClick.AddListener(() =>
			{
				#region 【AD】 激励视频
				// Logged before the ad check, so the click is recorded even when no ad can be
				// shown.
				TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick("BoxTryNewPanelNew","AdBtn","BoxTryNewItem");
				
				// If no ad is ready, the click is ignored after logging.
				if (!TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
					return;

				TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");

				AdDisplayer.Builder()
					.SetForceShow(true)
					.SetOnAdShowResultCallback(OnAdComplete)
					.SetPlacementID("MainReward")
					.Show("BoxTryNewItem");

				#endregion
			});

			m_NoThxBtn.onClick.AddListener(() =>
			{
				TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick("BoxTryNewPanelNew","NoThxBtn","");
				SendEvent< EventID > (EventID.OnNoThxBtnClicked);
				HideSelfWithAnim();
			});

		}

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);

			OpenDependPanel<EngineUI>(EngineUI.MaskPanel, -1, null);
			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_AdSceneOpen("BoxTryNewItem");
			// After 0.2 seconds, places the particles one sorting order below the panel's own
			// order so that they draw behind it.
			this.CallWithDelay(() =>
			{
				m_ParticleRender.GetComponent<Renderer>().sortingOrder = m_SortingOrder - 1;
			},0.2f);

			m_NoThxBtn.gameObject.SetActive(false);
			// The decline button was hidden just above, and it returns after a two-second wait.
			StartCoroutine(ShowNoThanksBtn());

			bool haveLockedFood = TSingleton<GameDataMgr>.S.GetShopData().HaveLockedFood();
			bool haveLockedKnife = TSingleton<GameDataMgr>.S.GetShopData().HaveLockedKnife();

			// A category that has locked items is preferred when the other has none. Otherwise the
			// pick is a 50/50 coin flip, which also happens when neither category has locked
			// items.
			if (haveLockedFood && !haveLockedKnife)
			{
				m_ItemType = ShopItemType.Food;
				m_Id = TSingleton<GameDataMgr>.S.GetShopData().GetRandomLockedFoodId();
			}
			else if (!haveLockedFood && haveLockedKnife)
			{
				m_ItemType = ShopItemType.Knife;
				m_Id = TSingleton<GameDataMgr>.S.GetShopData().GetRandomLockedKnifeId();
			}
			else
			{
				// Random.Range(0, 2) returns 0 or 1, so the condition holds half the time.
				if (UnityEngine.Random.Range(0, 2) > 0)
				{
					m_ItemType = ShopItemType.Food;
					m_Id = TSingleton<GameDataMgr>.S.GetShopData().GetRandomLockedFoodId();
				}
				else
				{
					m_ItemType = ShopItemType.Knife;
					m_Id = TSingleton<GameDataMgr>.S.GetShopData().GetRandomLockedKnifeId();
				}
			}

			// Only the icon is shown; this panel sets no title text.
			string iconName = TDShopConfigTable.GetIconName(m_Id);
			m_Icon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(iconName);
		}

		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			CloseSelfPanel();
		}

		private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick,
			string rewardId)
		{
			if (isShowSuccess && isRewardSuccess)
			{
				TSingleton<DailyBuffMgr>.S.AddAdCount();
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount();

				// Starts the trial for the type and id chosen at open time.
				TSingleton<OnTrialMgr>.S.StartOnTrial(m_ItemType, m_Id);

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
			// Activates the decline button after the delay, with no color fade.
			m_NoThxBtn.gameObject.SetActive(true);
		}
	}
}
