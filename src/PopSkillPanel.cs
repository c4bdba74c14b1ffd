/*
 * Offers a free upgrade of one skill or garage kit in exchange for watching a rewarded ad.
 * OnPanelOpen reads the SkillType from args[0], fixes the number of levels to grant in m_Count,
 * sets the icon and m_ResName, and builds the description. The "no thanks" button appears only
 * after a delay. When the ad result reports both show and reward success, OnAdComplete adds
 * m_Count levels to the player data, reads the new level back and opens EffectActivePanel with the
 * before and after levels. The skill type, count and icon name set at open are the state the ad
 * callback later relies on.
 */
using DG.Tweening;
using SydaTia.Game;
using Qarth;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopSkillPanel : AbstractAnimPanel
{
	[SerializeField]
	private Text m_TitleText;

	[SerializeField]
	private Text m_DescriptionText;

	[SerializeField]
	private Text m_AdBtnText;

	[SerializeField]
	private Text m_NoThanksText;

	[SerializeField]
	private Image m_SkillIcon;

	[SerializeField]
	private Button m_AdBtn;

	[SerializeField]
	private Button m_CloseBtn;

	[SerializeField]
	private Button m_NoThanksBtn;

	/// <summary>
	/// Set from args[0] on each open, and every lookup below branches on it. A type with no
	/// matching branch gets an empty name, a count of 0 and no level change.
	/// </summary>
	private SkillType m_SkillType;
	/// <summary>
	/// Sprite name chosen by LoadSkillIcon, and reused by the feedback panel opened after the
	/// reward.
	/// </summary>
	private string m_ResName;
	/// <summary>
	/// Levels granted by one ad. It is fixed at open so that the reward and the feedback text use
	/// the same number.
	/// </summary>
	private int m_Count;
	/// <summary>
	/// Scratch value written by both GetSkillUpgradeCount and GetCurrentSkillLevel.
	/// GetCurrentSkillLevel returns it unchanged for a type it has no branch for.
	/// </summary>
	private int m_CurrentLevel;

	protected override void OnUIInit()
	{
		base.OnUIInit();
		Init();
	}

	private void Init()
	{
		m_AdBtn.onClick.AddListener(delegate
		{
			// The click is logged before ad readiness is checked, so it is counted even when no ad
			// plays. With no ad ready, nothing else happens.
			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick("PopSkill_" + m_SkillType.ToString(), "AdBtn", "PopSkill_" + m_SkillType.ToString());
			if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
			{
				TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
				// The Show tag carries the skill type, matching the ad-scene event sent when the
				// panel opens.
				AdDisplayer.Builder().SetForceShow(true)
											.SetOnAdShowResultCallback(OnAdComplete)
											.SetPlacementID("MainReward")
											.Show("PopSkill_" + m_SkillType.ToString());
			}
		});

		m_CloseBtn.onClick.AddListener(delegate
		{
			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick("PopSkill_" + m_SkillType.ToString(), "CloseBtn", "");
			TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
			HideSelfWithAnim();
		});

		// Unlike the close button, this dismisses the panel without playing a sound.
		m_NoThanksBtn.onClick.AddListener(delegate
		{
			TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick("PopSkill_" + m_SkillType.ToString(), "NoThxBtn", "");
			HideSelfWithAnim();
		});
		// Static texts are localized once at UI init, not on each open.
		InitUI();
	}

	protected override void OnPanelOpen(params object[] args)
	{
		base.OnPanelOpen(args);

		OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

		m_SkillType = (SkillType)args[0];
		TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("FreeUpgrade" + m_SkillType.ToString());
		TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_AdSceneOpen("PopSkill_" + m_SkillType.ToString());

		// The text starts at alpha 0 and the button inactive, so the "no thanks" exit stays hidden
		// until ShowNoThanksBtn reveals it.
		m_NoThanksText.color = new Color(183f / 255, 92f / 255, 45f / 255, 0);
		m_NoThanksBtn.gameObject.SetActive(false);

		// Started on every open, so each showing repeats the delay.
		StartCoroutine(ShowNoThanksBtn());

		// Must run before the description is formatted, because the count appears in it and then
		// stays fixed until the ad pays out.
		m_Count = GetSkillUpgradeCount();

		LoadSkillIcon();

		string content = string.Format(TDLanguageTable.Get("freepropertyupgrade_content"),
											GetSkillName(),
											m_Count);
		// Under the garage-system test, every type except FoodValue uses the garage-kit text,
		// which takes only the count.
		if (AbTestActor.IsInGarageSystemTest() && m_SkillType != SkillType.FoodValue)
		{
			content = string.Format(TDLanguageTable.Get("freegaragekit_content"), m_Count);
		}

		m_DescriptionText.text = content;
	}

	/// <summary>
	/// Waits 2 seconds, then uses DOTween to fade the text to full alpha over 1 second and
	/// activates the button so it can be clicked.
	/// </summary>
	private IEnumerator ShowNoThanksBtn()
	{
		yield return new WaitForSeconds(2);
		m_NoThanksText.DOColor(new Color(183f / 255, 92f / 255, 45f / 255, 1), 1);
		m_NoThanksBtn.gameObject.SetActive(true);
	}

	private void InitUI()
	{
		m_TitleText.text = TDLanguageTable.Get("freepropertyupgrade_title");
		m_AdBtnText.text = TDLanguageTable.Get("freepropertyupgrade_adbtn");
		m_NoThanksText.text = TDLanguageTable.Get("common_noad");
		// Japanese sets the ad button font size to 30 and German sets it to 25. Other languages
		// keep the size set in the scene.
		if (TSingleton<I18Mgr>.S.language == SystemLanguage.Japanese)
		{
			m_AdBtnText.fontSize = 30;
		}
		else if (TSingleton<I18Mgr>.S.language == SystemLanguage.German)
		{
			m_AdBtnText.fontSize = 25;
		}
	}

	/// <summary>
	/// Maps six types to localized names. The garage kits have no branch here, so they get an empty
	/// string.
	/// </summary>
	private string GetSkillName()
	{
		string effect = string.Empty;
		if (m_SkillType == SkillType.CriticRate)
		{
			effect = TDLanguageTable.Get("freeproperty2_name");
		}
		else if (m_SkillType == SkillType.CriticValue)
		{
			effect = TDLanguageTable.Get("freeproperty3_name");
		}
		else if (m_SkillType == SkillType.FoodValue)
		{
			effect = TDLanguageTable.Get("freeproperty1_name");
		}
		else if (m_SkillType == SkillType.OfflineTime)
		{
			effect = TDLanguageTable.Get("freeproperty4_name");
		}
		else if (m_SkillType == SkillType.KnifeSpeed)
		{
			effect = TDLanguageTable.Get("freeproperty5_name");
		}
		else if (m_SkillType == SkillType.CutWidth)
		{
			effect = TDLanguageTable.Get("freeproperty7_name");
		}
		return effect;
	}

	/// <summary>
	/// Sets both the sprite and m_ResName. For a type with no branch, both keep their previous
	/// values.
	/// </summary>
	private void LoadSkillIcon()
	{
		if (m_SkillType == SkillType.CriticRate)
		{
			m_ResName = "effect_active_critic";
			m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
		}
		else if (m_SkillType == SkillType.CriticValue)
		{
			m_ResName = "effect_active_critic_value";
			m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
		}
		else if (m_SkillType == SkillType.KnifeSpeed)
		{
			m_ResName = "effect_active_knifespeed";
			m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
		}
		else if (m_SkillType == SkillType.FoodValue)
		{
			m_ResName = "effect_active_foodvalue";
			m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
		}
		else if (m_SkillType == SkillType.OfflineTime)
		{
			m_ResName = "effect_active_offline";
			m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
		}
		else if (m_SkillType == SkillType.CutWidth)
		{
			m_ResName = "effect_active_cutwidth";
			m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
		}
		else if (m_SkillType == SkillType.GarageKit1)
		{
			m_ResName = "effect_active_garage_kit_1";
			m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
		}
		else if (m_SkillType == SkillType.GarageKit2)
		{
			m_ResName = "effect_active_garage_kit_2";
			m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
		}
		else if (m_SkillType == SkillType.GarageKit3)
		{
			m_ResName = "effect_active_garage_kit_3";
			m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
		}
		else if (m_SkillType == SkillType.GarageKit4)
		{
			m_ResName = "effect_active_garage_kit_4";
			m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
		}
		else if (m_SkillType == SkillType.GarageKit5)
		{
			m_ResName = "effect_active_garage_kit_5";
			m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
		}
		else if (m_SkillType == SkillType.GarageKit6)
		{
			m_ResName = "effect_active_garage_kit_6";
			m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
		}
		else if (m_SkillType == SkillType.GarageKit7)
		{
			m_ResName = "effect_active_garage_kit_7";
			m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
		}
		else if (m_SkillType == SkillType.GarageKit8)
		{
			m_ResName = "effect_active_garage_kit_8";
			m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
		}
	}

	private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
	{
		// A failed or unrewarded ad leaves the panel open with nothing granted.
		if (isShowSuccess && isRewardSuccess)
		{
			TSingleton<DailyBuffMgr>.S.AddAdCount(1);
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount(1);
			// The level is raised before it is read back, so newLevel is the level after the upgrade.
			AddSkillLevel();

			int newLevel = GetCurrentSkillLevel();
			// Example: with m_Count 15 and a level of 40 after the upgrade, the feedback text
			// shows 25 and 40.
			string content = string.Format(TDLanguageTable.Get("skill_bigup_feedback"), GetSkillName(), newLevel - m_Count, newLevel);
			if (AbTestActor.IsInGarageSystemTest() && m_SkillType != SkillType.FoodValue)
			{
				content = string.Format(TDLanguageTable.Get("freegaragekit_feedback"), newLevel - m_Count, newLevel);
			}
			
			// The feedback panel receives m_ResName, the icon picked at open, along with the text
			// built above.
			TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.EffectActivePanel, null, new ConfirmPanelData("", m_ResName,
										TDLanguageTable.Get("feedback_common_title"), content, ""));
			HideSelfWithAnim();
		}
	}

	/// <summary>
	/// Reads the stored level for the current type from the player data. With no matching branch,
	/// it returns whatever m_CurrentLevel already held.
	/// </summary>
	private int GetCurrentSkillLevel()
	{
		if (m_SkillType == SkillType.CriticRate)
		{
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetKnifeCriticLevel();
		}
		else if (m_SkillType == SkillType.CriticValue)
		{
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().criticValueLevel;
		}
		else if (m_SkillType == SkillType.FoodValue)
		{
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetFoodValueLevel();
		}
		else if (m_SkillType == SkillType.KnifeSpeed)
		{
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel;
		}
		else if (m_SkillType == SkillType.OfflineTime)
		{
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().offlineTimeLevel;
		}
		else if (m_SkillType == SkillType.CutWidth)
		{
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCutWidthLevel();
		}
		else if (m_SkillType == SkillType.GarageKit1)
		{
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit1Level();
		}
		else if (m_SkillType == SkillType.GarageKit2)
		{
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit2Level();
		}
		else if (m_SkillType == SkillType.GarageKit3)
		{
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit3Level();
		}
		else if (m_SkillType == SkillType.GarageKit4)
		{
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit4Level();
		}
		else if (m_SkillType == SkillType.GarageKit5)
		{
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit5Level();
		}
		else if (m_SkillType == SkillType.GarageKit6)
		{
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit6Level();
		}
		else if (m_SkillType == SkillType.GarageKit7)
		{
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit7Level();
		}
		else if (m_SkillType == SkillType.GarageKit8)
		{
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit8Level();
		}
		return m_CurrentLevel;
	}

	/// <summary>
	/// Returns the per-type grant: CriticRate 15, CriticValue 10, FoodValue and each garage kit 20,
	/// OfflineTime and CutWidth 5, KnifeSpeed 2, and 0 for anything else. As it goes, it also
	/// stores the current level in m_CurrentLevel.
	/// </summary>
	private int GetSkillUpgradeCount()
	{
		int count = 0;
		if (m_SkillType == SkillType.CriticRate)
		{
			count = 15;
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetKnifeCriticLevel();
		}
		else if (m_SkillType == SkillType.CriticValue)
		{
			count = 10;
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().criticValueLevel;
		}
		else if (m_SkillType == SkillType.FoodValue)
		{
			count = 20;
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetFoodValueLevel();
		}
		else if (m_SkillType == SkillType.KnifeSpeed)
		{
			count = 2;
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel;
		}
		else if (m_SkillType == SkillType.OfflineTime)
		{
			count = 5;
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().offlineTimeLevel;
		}
		else if (m_SkillType == SkillType.CutWidth)
		{
			count = 5;
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCutWidthLevel();
		}
		else if (m_SkillType == SkillType.GarageKit1)
		{
			count = 20;
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit1Level();
		}
		else if (m_SkillType == SkillType.GarageKit2)
		{
			count = 20;
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit2Level();
		}
		else if (m_SkillType == SkillType.GarageKit3)
		{
			count = 20;
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit3Level();
		}
		else if (m_SkillType == SkillType.GarageKit4)
		{
			count = 20;
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit4Level();
		}
		else if (m_SkillType == SkillType.GarageKit5)
		{
			count = 20;
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit5Level();
		}
		else if (m_SkillType == SkillType.GarageKit6)
		{
			count = 20;
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit6Level();
		}
		else if (m_SkillType == SkillType.GarageKit7)
		{
			count = 20;
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit7Level();
		}
		else if (m_SkillType == SkillType.GarageKit8)
		{
			count = 20;
			m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetGarageKit8Level();
		}

		// The kit branches above already chose 20, so this block matters only for the override to
		// 10. It compares the integer enum value against BadgeMgr's CurUnlockedIndex offset by
		// GarageKit1.
		if (m_SkillType == SkillType.GarageKit1 || 
			m_SkillType == SkillType.GarageKit2 ||
			m_SkillType == SkillType.GarageKit3 ||
			m_SkillType == SkillType.GarageKit4 ||
			m_SkillType == SkillType.GarageKit5 ||
			m_SkillType == SkillType.GarageKit6 ||
			m_SkillType == SkillType.GarageKit7 ||
			m_SkillType == SkillType.GarageKit8)
		{
			count = 20;
			// The kit right after the highest unlocked one gets only 10. For example, with
			// CurUnlockedIndex 2, GarageKit3 gets 10.
			if ((int)m_SkillType == TMonoSingleton<BadgeMgr>.S.CurUnlockedIndex + (int)SkillType.GarageKit1)
			{
				count = 10;
			}
		}

		return count ;
	}

	/// <summary>
	/// Adds the fixed m_Count to the level of the current type, and a type with no branch changes
	/// nothing. It is called only from OnAdComplete, after a rewarded ad.
	/// </summary>
	private void AddSkillLevel()
	{
		if (m_SkillType == SkillType.CriticRate)
		{
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddKnifeCriticLevel(m_Count);
		}
		else if (m_SkillType == SkillType.CriticValue)
		{
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCriticValueLevel(m_Count);
		}
		else if (m_SkillType == SkillType.FoodValue)
		{
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddFoodValueLevel(m_Count);
		}
		else if (m_SkillType == SkillType.KnifeSpeed)
		{
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddKnifeSpeedLevel(m_Count);
		}
		else if (m_SkillType == SkillType.OfflineTime)
		{
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddOfflineLevel(m_Count);
		}
		else if (m_SkillType == SkillType.CutWidth)
		{
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCutWidthLevel(m_Count);
		}
		else if (m_SkillType == SkillType.GarageKit1)
		{
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit1Level(m_Count);
		}
		else if (m_SkillType == SkillType.GarageKit2)
		{
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit2Level(m_Count);
		}
		else if (m_SkillType == SkillType.GarageKit3)
		{
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit3Level(m_Count);
		}
		else if (m_SkillType == SkillType.GarageKit4)
		{
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit4Level(m_Count);
		}
		else if (m_SkillType == SkillType.GarageKit5)
		{
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit5Level(m_Count);
		}
		else if (m_SkillType == SkillType.GarageKit6)
		{
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit6Level(m_Count);
		}
		else if (m_SkillType == SkillType.GarageKit7)
		{
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit7Level(m_Count);
		}
		else if (m_SkillType == SkillType.GarageKit8)
		{
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit8Level(m_Count);
		}
	}


	protected override void OnPanelHideBegin()
	{
		base.OnPanelHideBegin();
	}

	/// <summary>
	/// Closes the panel once the hide animation finishes, whichever button or ad result started it.
	/// </summary>
	protected override void OnPanelHideComplete()
	{
		base.OnPanelHideComplete();
		CloseSelfPanel();
	}
}
