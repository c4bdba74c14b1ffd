/*
 * Offers the player a timed trial of one locked shop item, either food or a knife, in exchange for
 * a rewarded ad. OnPanelOpen picks the item type and id, then shows the item's icon and name.
 * After the ad succeeds, OnAdComplete starts the trial through OnTrialMgr with that same type and
 * id, then hides the panel. Declining sends OnNoThxBtnClicked and hides the panel. Hiding only
 * closes the panel and reports no reward.
 */
using System.Collections;
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class BoxTryNewPanel : AbstractAnimPanel
	{
		[SerializeField]
		Text m_TitleText;
		[SerializeField]
		Text m_AdText;
		[SerializeField]
		Text m_NoThxText;
		[SerializeField]
		Image m_Icon;
		[SerializeField]
		Button m_AdBtn;
		[SerializeField]
		Button m_NoThxBtn;

		/// <summary>
		/// Shop id of the offered item, chosen in OnPanelOpen and used again in OnAdComplete to
		/// start the trial.
		/// </summary>
		private int m_Id;
		/// <summary>
		/// Category of the offered item, kept together with m_Id so the trial starts for the item
		/// that was displayed.
		/// </summary>
		private ShopItemType m_ItemType;

		protected override void OnUIInit()
		{
			base.OnUIInit();

			// The trial length in seconds fills the placeholder in the localized button text.
			int trialTime = AbTestActor.GeTrialTestValue();
			m_AdText.text = string.Format(TDLanguageTable.Get("try_btn"), trialTime);
			m_NoThxText.text = TDLanguageTable.Get("common_noad");

			m_AdBtn.onClick.AddListener(() =>
			{
				#region 【AD】 激励视频

				// Logged before the readiness check, so clicks are counted even when no ad is
				// ready.
				TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("c_click_ad", "BoxTryNewItem");

				// Without a ready ad the handler stops here, and the player can tap again later.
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
				SendEvent< EventID > (EventID.OnNoThxBtnClicked);
				HideSelfWithAnim();
			});

		}

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);

			OpenDependPanel<EngineUI>(EngineUI.MaskPanel, -1, null);

			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("TryPanelShow", null);

			m_NoThxBtn.gameObject.SetActive(false);
			// The decline button stays hidden for two seconds before this coroutine enables it.
			StartCoroutine(ShowNoThanksBtn());

			bool haveLockedFood = TSingleton<GameDataMgr>.S.GetShopData().HaveLockedFood();
			bool haveLockedKnife = TSingleton<GameDataMgr>.S.GetShopData().HaveLockedKnife();

			// When only one category has locked items, that category is used. The else branch
			// covers both having locked items and neither having any.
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
				// Range(0, 2) yields 0 or 1, so food and knife each have an even chance.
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

			// The icon and the name are looked up by id alone, whatever the item's category.
			string iconName = TDShopConfigTable.GetIconName(m_Id);
			m_Icon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(iconName);

			m_TitleText.text = string.Format(TDLanguageTable.Get("try_title"), TDShopConfigTable.GetItemName(m_Id));
		}

		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			// No reward event is sent here; the trial, if any, has already started in
			// OnAdComplete.
			CloseSelfPanel();
		}

		private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick,
			string rewardId)
		{
			if (isShowSuccess && isRewardSuccess)
			{
				TSingleton<DailyBuffMgr>.S.AddAdCount();
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount();

				// Uses the type and id chosen when the panel opened, so the trial matches the item
				// that was shown.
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

			// Fades the decline text to a new color over one second as the button becomes active.
			m_NoThxText.DOColor(new Color(183f / 255f, 92f / 255f, 45 / 255f), 1f);
			m_NoThxBtn.gameObject.SetActive(true);
		}
	}
}
