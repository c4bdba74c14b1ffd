/*
 * Runs the eight garage-kit badge buttons on the main game panel. Init pairs each serialized view
 * with a controller built from its MainGameButtonBadgeData class and a click handler, chooses
 * which badges start visible, and routes four events to HandleEvent. Each click handler spends
 * coins from the shared PlayerInfoData to raise that kit's level. m_CurUnlockedIndex records the
 * highest unlocked kit number. Init must run before any handler or refresh, because they read
 * m_PlayerInfoData and m_BadgeCtls.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public class BadgeMgr : TMonoSingleton<BadgeMgr>
	{
		/// <summary>
		/// Indexed 0 to 7, so it needs at least eight entries. RefreshSpecialEventUI and the
		/// prestige handler cast each entry to MainGameButtonBadgeView.
		/// </summary>
		[SerializeField] MainGameButtonView[] m_BadgeViews;

		private PlayerInfoData m_PlayerInfoData;
		//当前解锁的最大车库套件编号
		private int m_CurUnlockedIndex;

		/// <summary>
		/// Kit numbers are 1-based here, while view and controller slots are 0-based: kit n is
		/// shown by m_BadgeViews[n - 1].
		/// </summary>
		public int CurUnlockedIndex {
			get { return m_CurUnlockedIndex; }
			set { m_CurUnlockedIndex = value; }
		}

		private float m_LastShowPopSkillPanelTime = 0;

		/// <summary>
		/// Slot i holds the controller for kit i + 1; the refresh loops skip null slots.
		/// </summary>
		private MainGameButtonController[] m_BadgeCtls = new MainGameButtonController[8];

		public void Init()
		{
			// Cached for the click handlers and DataLogPropertyLevel, which read coins, levels and
			// prestige from it.
			m_PlayerInfoData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();

			// This loop only raises the stored value, so a higher value already set through
			// CurUnlockedIndex survives. If no kit is unlocked, the value stays as it was.
			for (int i = 1; i <= 8; i++)
			{
				if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().IsGarageKitUnlocked(i))
				{
					if (i > m_CurUnlockedIndex)
					{
						m_CurUnlockedIndex = i;
					}
				}
			}

			for (int i = 0; i < 8; i++)
			{
				m_BadgeCtls[i] = null;
			}

			// The first badge is always visible. SetSiblingIndex(1) on each view in turn inserts
			// it at position 1 and pushes the earlier one down, so later badges end up above
			// earlier ones, just after child 0.
			m_BadgeViews[0].gameObject.SetActive(true);
			m_BadgeViews[0].transform.SetSiblingIndex(1);

			MainGameButtonData buttonData = new MainGameButtonBadgeData1();

			m_BadgeCtls[0] = new MainGameButtonController(m_BadgeViews[0], buttonData, OnBadgeBtn1Click);

			// Badge 2 is shown only when badge 1's data reports a level above 0. Each later badge
			// follows the same rule, using the previous buttonData before it is replaced.
			m_BadgeViews[1].gameObject.SetActive(buttonData.GetLevel() > 0);
			m_BadgeViews[1].transform.SetSiblingIndex(1);

			buttonData = new MainGameButtonBadgeData2();

			m_BadgeCtls[1] = new MainGameButtonController(m_BadgeViews[1], buttonData, OnBadgeBtn2Click);

			m_BadgeViews[2].gameObject.SetActive(buttonData.GetLevel() > 0);
			m_BadgeViews[2].transform.SetSiblingIndex(1);

			buttonData = new MainGameButtonBadgeData3();

			m_BadgeCtls[2] = new MainGameButtonController(m_BadgeViews[2], buttonData, OnBadgeBtn3Click);

			m_BadgeViews[3].gameObject.SetActive(buttonData.GetLevel() > 0);
			m_BadgeViews[3].transform.SetSiblingIndex(1);

			buttonData = new MainGameButtonBadgeData4();

			m_BadgeCtls[3] = new MainGameButtonController(m_BadgeViews[3], buttonData, OnBadgeBtn4Click);

			m_BadgeViews[4].gameObject.SetActive(buttonData.GetLevel() > 0);
			m_BadgeViews[4].transform.SetSiblingIndex(1);

			buttonData = new MainGameButtonBadgeData5();

			m_BadgeCtls[4] = new MainGameButtonController(m_BadgeViews[4], buttonData, OnBadgeBtn5Click);

			m_BadgeViews[5].gameObject.SetActive(buttonData.GetLevel() > 0);
			m_BadgeViews[5].transform.SetSiblingIndex(1);

			buttonData = new MainGameButtonBadgeData6();

			m_BadgeCtls[5] = new MainGameButtonController(m_BadgeViews[5], buttonData, OnBadgeBtn6Click);

			m_BadgeViews[6].gameObject.SetActive(buttonData.GetLevel() > 0);
			m_BadgeViews[6].transform.SetSiblingIndex(1);

			buttonData = new MainGameButtonBadgeData7();

			m_BadgeCtls[6] = new MainGameButtonController(m_BadgeViews[6], buttonData, OnBadgeBtn7Click);

			m_BadgeViews[7].gameObject.SetActive(buttonData.GetLevel() > 0);
			m_BadgeViews[7].transform.SetSiblingIndex(1);

			buttonData = new MainGameButtonBadgeData8();

			m_BadgeCtls[7] = new MainGameButtonController(m_BadgeViews[7], buttonData, OnBadgeBtn8Click);

			// All four events go to HandleEvent, which switches on the id.
			TSingleton<EventSystem>.S.Register(EventID.OnGarageKitUnlock, HandleEvent);
			TSingleton<EventSystem>.S.Register(EventID.OnUpgradePrestigeLevel, HandleEvent);
			TSingleton<EventSystem>.S.Register(EventID.OnEnterSpecialEvent, HandleEvent);
			TSingleton<EventSystem>.S.Register(EventID.OnExitSpecialEvent, HandleEvent);
		}

		/// <summary>
		/// Rebuilds visibility from the saved unlock state. Every badge is reset and hidden, then
		/// unlocked kits are shown, plus the locked kit one above the highest unlocked kit seen so
		/// far. Example: with kits 1 and 2 unlocked and kit 3 locked, badges 1 to 3 show and badge
		/// 4 stays hidden. With nothing unlocked, badge 1 still shows, since 0 + 1 equals 1.
		/// </summary>
		private void RefreshSpecialEventUI()
		{
			// Reset before the scan so the value reflects only the current unlock state, even if
			// that is lower.
			m_CurUnlockedIndex = 0;

			for (int i = 0; i < 8; i++)
			{
				((MainGameButtonBadgeView)m_BadgeViews[i]).ResetUnlock();

				if (m_BadgeCtls[i] != null)
				{
					m_BadgeCtls[i].Refresh(true);
				}

				m_BadgeViews[i].gameObject.SetActive(false);

				int index = i + 1;

				if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().IsGarageKitUnlocked(index))
				{
					m_BadgeViews[i].gameObject.SetActive(true);
					m_BadgeViews[i].transform.SetSiblingIndex(1);

					if (index > m_CurUnlockedIndex)
					{
						m_CurUnlockedIndex = index;
					}
				}
				else if (m_CurUnlockedIndex + 1 == index)
				{
					// Shows the next kit to unlock. m_CurUnlockedIndex changes only on unlocked
					// kits, so at most one locked kit passes this test.
					m_BadgeViews[i].gameObject.SetActive(true);
					m_BadgeViews[i].transform.SetSiblingIndex(1);
				}
			}
		}

		/// <summary>
		/// Buys one level of kit 1 if the coins cover the controller's upgrade cost; otherwise
		/// plays the close sound and opens the not-enough-gold tip. Handlers 2 to 8 repeat this
		/// with their own slot and kit.
		/// </summary>
		private void OnBadgeBtn1Click()
		{
			if (m_PlayerInfoData.GetCoinNum() >= m_BadgeCtls[0].GetUpgradeCost())
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
				m_PlayerInfoData.AddCoinNum(-m_BadgeCtls[0].GetUpgradeCost());
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit1Level(1);

				int level = m_PlayerInfoData.GetGarageKit1Level();
				// Logs only every tenth level; see DataLogPropertyLevel.
				DataLogPropertyLevel(10, level, "GarageKit1Level");

				// A resulting level of 1 sends no event; only levels 2 and up broadcast
				// OnGarageKitBtnClicked with this kit's SkillType.
				if (level > 1)
				{
					TSingleton<EventSystem>.S.Send(EventID.OnGarageKitBtnClicked, SkillType.GarageKit1);
				}
			}
			else
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
				TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TipsPanel, TDLanguageTable.Get("common_nogold"));
			}

			// Runs on both branches, so failed purchases are reported too.
			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "garagekit1", "");
		}

		private void OnBadgeBtn2Click()
		{
			if (m_PlayerInfoData.GetCoinNum() >= m_BadgeCtls[1].GetUpgradeCost())
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
				m_PlayerInfoData.AddCoinNum(-m_BadgeCtls[1].GetUpgradeCost());
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit2Level(1);

				int level = m_PlayerInfoData.GetGarageKit2Level();
				DataLogPropertyLevel(10, level, "GarageKit2Level");

				if (level > 1)
				{
					TSingleton<EventSystem>.S.Send(EventID.OnGarageKitBtnClicked, SkillType.GarageKit2);
				}
			}
			else
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
				TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TipsPanel, TDLanguageTable.Get("common_nogold"));
			}

			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "garagekit2", "");
		}


		private void OnBadgeBtn3Click()
		{
			if (m_PlayerInfoData.GetCoinNum() >= m_BadgeCtls[2].GetUpgradeCost())
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
				m_PlayerInfoData.AddCoinNum(-m_BadgeCtls[2].GetUpgradeCost());
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit3Level(1);

				int level = m_PlayerInfoData.GetGarageKit3Level();
				DataLogPropertyLevel(10, level, "GarageKit3Level");

				if (level > 1)
				{
					TSingleton<EventSystem>.S.Send(EventID.OnGarageKitBtnClicked, SkillType.GarageKit3);
				}

			}
			else
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");

				TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TipsPanel, TDLanguageTable.Get("common_nogold"));
			}

			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "garagekit3", "");
		}

		private void OnBadgeBtn4Click()
		{
			if (m_PlayerInfoData.GetCoinNum() >= m_BadgeCtls[3].GetUpgradeCost())
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
				m_PlayerInfoData.AddCoinNum(-m_BadgeCtls[3].GetUpgradeCost());
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit4Level(1);

				int level = m_PlayerInfoData.GetGarageKit4Level();
				DataLogPropertyLevel(10, level, "GarageKit4Level");

				if (level > 1)
				{
					TSingleton<EventSystem>.S.Send(EventID.OnGarageKitBtnClicked, SkillType.GarageKit4);
				}
			}
			else
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");

				TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TipsPanel, TDLanguageTable.Get("common_nogold"));
			}

			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "garagekit4", "");
		}

		private void OnBadgeBtn5Click()
		{
			if (m_PlayerInfoData.GetCoinNum() >= m_BadgeCtls[4].GetUpgradeCost())
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
				m_PlayerInfoData.AddCoinNum(-m_BadgeCtls[4].GetUpgradeCost());
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit5Level(1);

				int level = m_PlayerInfoData.GetGarageKit5Level();
				DataLogPropertyLevel(10, level, "GarageKit5Level");

				if (level > 1)
				{
					TSingleton<EventSystem>.S.Send(EventID.OnGarageKitBtnClicked, SkillType.GarageKit5);
				}
			}
			else
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");

				TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TipsPanel, TDLanguageTable.Get("common_nogold"));
			}

			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "garagekit5", "");
		}

		private void OnBadgeBtn6Click()
		{
			if (m_PlayerInfoData.GetCoinNum() >= m_BadgeCtls[5].GetUpgradeCost())
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
				m_PlayerInfoData.AddCoinNum(-m_BadgeCtls[5].GetUpgradeCost());
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit6Level(1);

				int level = m_PlayerInfoData.GetGarageKit6Level();
				DataLogPropertyLevel(10, level, "GarageKit6Level");

				if (level > 1)
				{
					TSingleton<EventSystem>.S.Send(EventID.OnGarageKitBtnClicked, SkillType.GarageKit6);
				}
			}
			else
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");

				TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TipsPanel, TDLanguageTable.Get("common_nogold"));
			}

			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "garagekit6", "");
		}

		private void OnBadgeBtn7Click()
		{
			if (m_PlayerInfoData.GetCoinNum() >= m_BadgeCtls[6].GetUpgradeCost())
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
				m_PlayerInfoData.AddCoinNum(-m_BadgeCtls[6].GetUpgradeCost());
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit7Level(1);

				int level = m_PlayerInfoData.GetGarageKit7Level();
				DataLogPropertyLevel(10, level, "GarageKit7Level");

				if (level > 1)
				{
					TSingleton<EventSystem>.S.Send(EventID.OnGarageKitBtnClicked, SkillType.GarageKit7);
				}
			}
			else
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");

				TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TipsPanel, TDLanguageTable.Get("common_nogold"));
			}

			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "garagekit7", "");
		}

		/// <summary>
		/// Last badge: controller slot 7 and kit 8, the highest index the arrays hold.
		/// </summary>
		private void OnBadgeBtn8Click()
		{
			if (m_PlayerInfoData.GetCoinNum() >= m_BadgeCtls[7].GetUpgradeCost())
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
				m_PlayerInfoData.AddCoinNum(-m_BadgeCtls[7].GetUpgradeCost());
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit8Level(1);

				int level = m_PlayerInfoData.GetGarageKit8Level();
				DataLogPropertyLevel(10, level, "GarageKit8Level");

				if (level > 1)
				{
					TSingleton<EventSystem>.S.Send(EventID.OnGarageKitBtnClicked, SkillType.GarageKit8);
				}
			}
			else
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");

				TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TipsPanel, TDLanguageTable.Get("common_nogold"));
			}

			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "garagekit8", "");
		}

		/// <summary>
		/// Sends a custom event only when level is a multiple of delta. Example: delta 10, level 30
		/// and prestige 2 send value "p2-30", while level 35 sends nothing.
		/// </summary>
		private void DataLogPropertyLevel(int delta, int level, string name)
		{
			if (level % delta == 0)
			{
				TMonoSingleton<DataAnalysisMgr>.S.CustomEvent(name, "p" + m_PlayerInfoData.GetPrestigeLevel() + "-" + level);
			}
		}

		/// <summary>
		/// Calls Refresh(true) on each controller that exists.
		/// </summary>
		public void RefreshAll()
		{
			for (int i = 0; i < m_BadgeCtls.Length; i++)
			{
				if (m_BadgeCtls[i] != null)
				{
					m_BadgeCtls[i].Refresh(true);
				}
			}
		}

		/// <summary>
		/// Same walk as RefreshAll, but only updates button backgrounds.
		/// </summary>
		public void RefreshAllBtnBg()
		{
			for (int i = 0; i < m_BadgeCtls.Length; i++)
			{
				if (m_BadgeCtls[i] != null)
				{
					m_BadgeCtls[i].RefreshBtnBg(false);
				}
			}
		}

		/// <summary>
		/// Handles the four events registered in Init; any other id matches no case and does
		/// nothing.
		/// </summary>
		private void HandleEvent(int id, params object[] param)
		{
			EventID eventID = (EventID)id;

			switch (eventID)
			{
				case EventID.OnGarageKitUnlock:
				{
					// param[0] is a 0-based view index, so index + 1 is the kit number. Example:
					// index 2 shows m_BadgeViews[2] and lifts the counter to at least 3.
					int index = (int)param[0];

					if (index + 1 > m_CurUnlockedIndex)
					{
						m_CurUnlockedIndex = index + 1;
					}

					// Indexes past 7 have no badge view, but the counter above is still updated.
					if (index > 7)
					{
						return;
					}

					m_BadgeViews[index].gameObject.SetActive(true);
					m_BadgeViews[index].transform.SetSiblingIndex(1);

					break;
				}

				case EventID.OnUpgradePrestigeLevel:
				{
					// Resets and redraws every badge, then hides all but the first. There is no
					// null check, so Init must have filled every controller slot.
					for (int i = 0; i < m_BadgeCtls.Length; i++)
					{
						((MainGameButtonBadgeView)m_BadgeViews[i]).ResetUnlock();

						m_BadgeCtls[i].Refresh(true);

						if (i > 0)
						{
							m_BadgeViews[i].gameObject.SetActive(false);
						}
					}

					break;
				}

				// Entering and leaving a special event both rebuild visibility from the saved
				// unlock state.
				case EventID.OnExitSpecialEvent:
				case EventID.OnEnterSpecialEvent:
				{
					RefreshSpecialEventUI();
					break;
				}
			}
		}
	}
}
