/*
 * Runs a nine-box pick game where every third pick pauses play until the player watches an ad for
 * three more picks. The items receive this panel through Init, and RefreshData reacts to the
 * shared pick counter. At 3 and 6 picks, RefreshData disables the items and shows the ad button. A
 * successful ad in OnAdComplete re-enables the items and restores the three key slots. At 9 or
 * more picks the close button appears. OnPanelOpen resets the counters, the keys and every item.
 */
using System.Collections.Generic;
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class NineBoxPanel : AbstractAnimPanel
	{
		[SerializeField]
		List<NineBoxItem> m_Items;

		[SerializeField]
		Button m_CloseBtn;

		[SerializeField]
		Button m_NoThxBtn;

		[SerializeField]
		Button m_AdBtn;

		[SerializeField]
		Image[] m_KeyImgs;

		[SerializeField]
		Transform m_AdBtnRoot;

		[SerializeField]
		Text m_AdText;
		[SerializeField]
		Text m_AdTipText;
		[SerializeField]
		Text m_NoThxText;
		[SerializeField]
		Text m_TitleText;
		[SerializeField]
		Text m_CloseText;
		

		/// <summary>
		/// Set to 1 on open. Each RefreshData call adds count / 3 to it.
		/// </summary>
		public int index = 1;
		public bool noItem;
		/// <summary>
		/// Number of picks made in this opening. It is reset to 0 in OnPanelOpen and checked
		/// against 3, 6 and 9 in RefreshData.
		/// </summary>
		public int count;

		protected override void OnUIInit()
		{
			base.OnUIInit();
			m_AdText.text = "+3";
			m_NoThxText.text = TDLanguageTable.Get("common_noad");
			m_CloseText.text = TDLanguageTable.Get("common_noad");
			m_AdTipText.text = TDLanguageTable.Get("Ad_Tip");
			m_TitleText.text = TDLanguageTable.Get("ninebox_title");

			m_CloseBtn.onClick.AddListener(() =>
			{
				TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick("NineBoxPanel","CloseBtn","");
				
				CloseSelfPanel();
			});

			m_NoThxBtn.onClick.AddListener(() =>
			{
				TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick("NineBoxPanel","NoThanksBtn","");
				CloseSelfPanel();
			});

			m_AdBtn.onClick.AddListener(() =>
			{
				#region 【AD】 激励视频
				TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick("NineBoxPanel","AdBtn","NineBox");
				// Reports which ad break this is: count 3 sends "1" and count 6 sends "2".
				TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("NineBoxExtra", (count / 3).ToString());
				// Without a ready ad, the click only logs, and the items stay disabled.
				if (!TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
					return;

				TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");

				AdDisplayer.Builder()
					.SetForceShow(true)
					.SetOnAdShowResultCallback(OnAdComplete)
					.SetPlacementID("MainReward")
					.Show("NineBox");

				#endregion
			});

			for(int i=0;i<m_Items.Count;i++)
			{
				m_Items[i].Init(this);
			}

		}

		private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick,
			string rewardId)
		{
			if (isShowSuccess && isRewardSuccess)
			{
				TSingleton<DailyBuffMgr>.S.AddAdCount();
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount();
				// Hides the ad button again and turns the items back on, allowing three more
				// picks.
				m_AdBtnRoot.localScale = Vector3.zero;
				for(int i=0;i<m_Items.Count;i++)
				{
					m_Items[i].SetBtn(true);
				}

				for(int i=0;i<3;i++)
				{
					// Shows the three key holders again with their keys cleared, so the next three
					// picks light them from the start.
					m_KeyImgs[i].transform.parent.localScale = Vector3.one;
					m_KeyImgs[i].enabled = false;
				}
			}
		}

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);

			OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_AdSceneOpen("NineBox");
			// The ad and close buttons are hidden by scale rather than by deactivation, and
			// RefreshData reveals them later.
			m_AdBtnRoot.localScale = Vector3.zero;
			m_CloseBtn.transform.localScale = Vector3.zero;
			index = 1;
			count = 0;
			for (int i = 0; i < 3; i++)
			{
				m_KeyImgs[i].transform.parent.localScale = Vector3.one;
				m_KeyImgs[i].enabled = false;
			}

			for(int i=0;i<m_Items.Count;i++)
			{
				// Each item returns to its starting state for a new round.
				m_Items[i].Reset();
			}

		}
		
		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			CloseSelfPanel();
		}

		public void RefreshData()
		{
			// After the third or sixth pick, play pauses: the ad button appears, every item is
			// disabled and the key holders are hidden until OnAdComplete.
			if (count == 3 || count == 6)
			{
				m_AdBtnRoot.localScale = Vector3.one;
				for(int i=0;i<m_Items.Count;i++)
				{
					m_Items[i].SetBtn(false);
				}

				for(int i=0;i<3;i++)
				{
					m_KeyImgs[i].transform.parent.localScale = Vector3.zero;
				}
				
			}
			else if (count >= 9)
			{
				// From the ninth pick on, the close button is revealed instead of another ad
				// offer.
				m_CloseBtn.transform.localScale = Vector3.one;
			}

			// Lights one key per pick, cycling through the three slots: count 1 lights slot 0,
			// count 3 lights slot 2 and count 4 lights slot 0 again.
			m_KeyImgs[(count - 1) % 3].enabled = true;
			// Example: counts 1 and 2 add 0, while count 3 adds 1, so index becomes 2.
			index += count / 3;
			
		}
		
	
	}
}
