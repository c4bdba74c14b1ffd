/*
 * Holds one player's saved progress: coins, diamonds, skill levels, eight garage kit levels and
 * play times, with a second set of coins, skill levels and kit levels used during a special event.
 * Most getters and mutators check TSingleton<SpecialEventMgr>.S.IsInSpecialEvent and route to the
 * event copy or the normal copy, so the same calls serve both modes. Most mutators clamp the new
 * value, send an EventSystem event so listeners can refresh, and call SetDataDirty so the
 * inherited handler knows to persist. Init must run after the fields are loaded and before any
 * garage kit method, because it parses the coin strings and builds the two kit-level lists those
 * methods index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class PlayerInfoData : DataDirtyHandler
    {
        #region Normal Data
        /// <summary>
        /// Used as a 1-based index into coinNumStrList, so countryId 1 reads entry 0.
        /// </summary>
        public int countryId; //当前所处的星球ID（难度）
        public int diamondCount; //持有的钻石数目
        public int level; //当前关卡
        public string lastPlayTime; //记录下最后一次游戏时间

        /// <summary>
        /// These eight fields are the saved kit levels; the private garageKitLevels list mirrors
        /// them by position, kit 1 at index 0.
        /// </summary>
        public int garageKit1Level = 0; //库存1解锁状态：0-未解锁 >0 已解锁
        public int garageKit2Level = 0;
        public int garageKit3Level = 0;
        public int garageKit4Level = 0;
        public int garageKit5Level = 0;
        public int garageKit6Level = 0;
        public int garageKit7Level = 0;
        public int garageKit8Level = 0;

        /// <summary>
        /// Gains from both normal and special-event play add to this one total.
        /// </summary>
        public double totalGetCoinNum; //历史总共获得的金币数目
        /// <summary>
        /// Live normal-mode balance; AddCoinNum writes its text form back into coinNumStrList at
        /// countryId - 1 so it can be saved.
        /// </summary>
        private double m_CoinNum; //持有的金币数目
        public int totalGetDiamond; //历史总共获得的钻石数目
        /// <summary>
        /// Coin balances kept as strings, one per countryId in 1-based order; Init parses the
        /// current one into m_CoinNum.
        /// </summary>
        public List<string> coinNumStrList = new List<string>(); //存储各星球各自持有的金币数目

        public int clickRewardTime = 0; //点击奖励·次数

        public int totalWatchADCount; //历史总共看了的广告数目

        /// <summary>
        /// Capped at 2000 by AddOfflineLevel and reset to 1 on a normal prestige upgrade.
        /// </summary>
        public int offlineTimeLevel = 1; //离线时间技能等级

        public int foodValuelLevel = 1; //食物价值技能等级
        public int criticValueLevel = 1; //暴击伤害技能等级

        public int knifeCriticLevel = 1; //小刀暴击技能等级
        public int knifeEnduranceLevel = 1; //小刀耐久技能等级
        public int knifeSpeedLevel = 1; //小刀速度技能等级
        public int knifeCutWidthLevel = 1; //小刀切割宽度技能等级

        public int prestigeLevel = 1; //声望加成技能等级

        /// <summary>
        /// Filled by Init in kit order; it holds copies of the int fields, so each
        /// AddGarageKitNLevel writes both the field and its slot.
        /// </summary>
        private List<int> garageKitLevels = new List<int>();

        #endregion

        #region Special Event Data
        
        /// <summary>
        /// Live special-event balance, parsed from specialEventCoinStr in Init and written back to
        /// it by AddCoinNum.
        /// </summary>
        private double m_specialEventCoinNum; //特殊事件金币
        public double SpecialEventCoinNum
        {
            get
            {
                return m_specialEventCoinNum;
            }
            set 
            {
                m_specialEventCoinNum = value;
            }
        }

        public int specialEventGarageKit1Level = 0; //库存1解锁状态：0-未解锁 >0 已解锁
        public int specialEventGarageKit2Level = 0;
        public int specialEventGarageKit3Level = 0;
        public int specialEventGarageKit4Level = 0;
        public int specialEventGarageKit5Level = 0;
        public int specialEventGarageKit6Level = 0;
        public int specialEventGarageKit7Level = 0;
        public int specialEventGarageKit8Level = 0;

        /// <summary>
        /// Event counterpart of garageKitLevels, built in Init and read by IsGarageKitUnlocked
        /// while an event runs.
        /// </summary>
        private List<int> specialEventGarageKitLevels = new List<int>();

        public int specialEventFoodValuelLevel = 1; //食物价值技能等级
        public int specialEventKnifeCriticLevel = 1; //小刀暴击技能等级
        public int specialEventKnifeCutWidthLevel = 1; //小刀切割宽度技能等级

        public int specialEventPrestigeLevel = 1; //声望加成技能等级

        /// <summary>
        /// Text form of the event balance; it must parse as a double, since Init calls double.Parse
        /// on it.
        /// </summary>
        public string specialEventCoinStr = "0";
        /// <summary>
        /// Starts at "0" so the first SetSpecialEventLastPlayTime comparison has a number to parse.
        /// </summary>
        public string specialEventLastPlayTime = "0"; //记录下最后一次游戏时间
        #endregion

        /// <summary>
        /// Created and registered with TimeUpdateMgr each time Init runs.
        /// </summary>
        private PlayerInfoTimeObserver m_TimeObserver;
        private float m_LastSendEventTime;

        /// <summary>
        /// Sets first-run values; countryId 1 pairs with the single "0" entry added to
        /// coinNumStrList, so Init's lookup at index 0 succeeds.
        /// </summary>
        public void SetDefaultValue()
        {
            // Runs once and appends one balance entry; entries already in the list stay, and the
            // new one goes at the end.
            for (int i = 0; i < 1; i++)
            {
                coinNumStrList.Add((0).ToString());
            }
            m_CoinNum = 0;
            countryId = 1;
            diamondCount = 0;
            level = 1;
            lastPlayTime = "0";
            
            SetDataDirty();
        }

        /// <summary>
        /// Call after the saved fields are loaded. It turns the saved coin strings into the live
        /// balances, registers the time observer, and builds the kit-level lists.
        /// </summary>
        public void Init()
        {
            // Throws if coinNumStrList has fewer than countryId entries or the entry is not a
            // number.
            m_CoinNum = double.Parse(coinNumStrList[countryId - 1]);
            m_specialEventCoinNum = double.Parse(specialEventCoinStr);

            m_TimeObserver = new PlayerInfoTimeObserver();
            TSingleton<TimeUpdateMgr>.S.AddObserver(m_TimeObserver);

            offlineTimeLevel = 81;
            criticValueLevel = 1;
            knifeSpeedLevel = 1;

            // Marks the data for saving right away so the values assigned above get stored.
            SetDataDirty();

            // The order of these Add calls fixes the index mapping: kit N is at index N - 1, which
            // the AddGarageKitNLevel methods and IsGarageKitUnlocked depend on.
            garageKitLevels.Add(garageKit1Level);
            garageKitLevels.Add(garageKit2Level);
            garageKitLevels.Add(garageKit3Level);
            garageKitLevels.Add(garageKit4Level);
            garageKitLevels.Add(garageKit5Level);
            garageKitLevels.Add(garageKit6Level);
            garageKitLevels.Add(garageKit7Level);
            garageKitLevels.Add(garageKit8Level);

            // Same index mapping for the event list: event kit N at index N - 1.
            specialEventGarageKitLevels.Add(specialEventGarageKit1Level);
            specialEventGarageKitLevels.Add(specialEventGarageKit2Level);
            specialEventGarageKitLevels.Add(specialEventGarageKit3Level);
            specialEventGarageKitLevels.Add(specialEventGarageKit4Level);
            specialEventGarageKitLevels.Add(specialEventGarageKit5Level);
            specialEventGarageKitLevels.Add(specialEventGarageKit6Level);
            specialEventGarageKitLevels.Add(specialEventGarageKit7Level);
            specialEventGarageKitLevels.Add(specialEventGarageKit8Level);
        }

        /// <summary>
        /// Replaces the balance of the active mode only. Unlike AddCoinNum, it leaves
        /// totalGetCoinNum alone and does not floor the value at 0.
        /// </summary>
        public void SetCoinNum(double num)
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent) 
            {
                m_specialEventCoinNum = num;
            }
            else 
            {
                m_CoinNum = num;
            }
            // Listeners get OnAddCoinNum for both Set and Add, so UI refresh does not depend on
            // which one was used.
            EventSystem.S.Send(EventID.OnAddCoinNum);
            SetDataDirty();
        }

        /// <summary>
        /// Returns the event balance during a special event and the normal balance otherwise.
        /// </summary>
        public double GetCoinNum()
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                 return m_specialEventCoinNum;
            }
            return m_CoinNum;
        }

        public int GetDiamondNum()
        {
            return diamondCount;
        }

        /// <summary>
        /// Adds a positive or negative delta to the active balance, floors it at 0 and writes the
        /// text copy used for saving. Example in normal mode: balance 30, delta -50 logs "30/-50/",
        /// then 30 - 50 = -20 is raised to 0.
        /// </summary>
        public void AddCoinNum(double delta)
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                // Only gains count toward the lifetime total and the achievement check, in both
                // branches.
                if (delta > 0)
                {
                    totalGetCoinNum += delta;
                    TSingleton<AchievementMgr>.S.OnGetCoin();
                }

                m_specialEventCoinNum += delta;
                if (m_specialEventCoinNum < 0)
                {
                    m_specialEventCoinNum = 0;
                }
                // Keeps the saved text in step with the live event balance.
                specialEventCoinStr = m_specialEventCoinNum.ToString();
            }
            else
            {
                // Logs when a spend is larger than the balance; the spend still goes ahead and the
                // floor below applies.
                if (m_CoinNum < -delta)
                {
                    Log.e(m_CoinNum + "/" + delta + "/");
                }
                if (delta > 0)
                {
                    totalGetCoinNum += delta;
                    TSingleton<AchievementMgr>.S.OnGetCoin();
                }

                m_CoinNum += delta;
                if (m_CoinNum < 0)
                {
                    m_CoinNum = 0;
                }
                // Stores the new balance under the current country, so switching countryId reads a
                // separate balance from the list.
                coinNumStrList[countryId - 1] = m_CoinNum.ToString();
            }
            EventSystem.S.Send(EventID.OnAddCoinNum);
            SetDataDirty();
        }

        /// <summary>
        /// The balance is floored at 0. The lifetime total grows by gains only, and only when the new
        /// balance is not negative.
        /// </summary>
        public void AddDiamondNum(int delta)
        {
			// Example: 5 diamonds and delta -8 give -3, which is raised to 0, and the total is not
			// touched; with delta +4 the balance becomes 9 and totalGetDiamond grows by 4.
			diamondCount += delta;
			if (diamondCount < 0)
				diamondCount = 0;
            else if (delta > 0)
                totalGetDiamond += delta;
			
			EventSystem.S.Send(EventID.OnAddDiamondNum);
			SetDataDirty();
        }

        /// <summary>
        /// Negative deltas are accepted and there is no floor, but the event is sent either way.
        /// </summary>
        public void AddTotalWatchADCount(int deltaNum = 1)
        {
            totalWatchADCount += deltaNum;

            EventSystem.S.Send(EventID.OnWatchNewAD);
            SetDataDirty();
        }

        /// <summary>
        /// Only moves the stored time forward: with lastPlayTime "100", "120" is kept and "90" is
        /// ignored. Both strings must parse as long, or long.Parse throws.
        /// </summary>
        public void SetLastPlayTime(string time)
        {
            if (long.Parse(time) > long.Parse(lastPlayTime))
            {
                lastPlayTime = time;
                SetDataDirty();
            }
        }

        /// <summary>
        /// Same forward-only rule for the event play time, which starts at "0".
        /// </summary>
        public void SetSpecialEventLastPlayTime(string time)
        {
            if (long.Parse(time) > long.Parse(specialEventLastPlayTime))
            {
                specialEventLastPlayTime = time;
                SetDataDirty();
            }
        }

        /// <summary>
        /// Normal-mode only; the result is kept in 1..2000, so a delta that would pass either end
        /// stops at that bound.
        /// </summary>
        public void AddOfflineLevel(int deltaLevel = 1)
        {
            offlineTimeLevel += deltaLevel;
            offlineTimeLevel = Mathf.Clamp(offlineTimeLevel, 1, 2000);

			EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.OfflineTime);
            SetDataDirty();
        }

        /// <summary>
        /// Stores the value as given, with no range check and no event.
        /// </summary>
        public void SetClickRewardTime(int value)
        {
            clickRewardTime = value;
            SetDataDirty();
        }

        /// <summary>
        /// Floors the count at 0; for example, 2 with delta -5 becomes 0.
        /// </summary>
        public void AddClickRewardTime(int delta = 1)
        {
            clickRewardTime += delta;
            if (clickRewardTime < 0)
                clickRewardTime = 0;
            SetDataDirty();
        }

        /// <summary>
        /// Raises the food value level of the active mode, clamped to 1..2500, and sends one
        /// OnSkillLevelUp for either mode.
        /// </summary>
        public void AddFoodValueLevel(int deltaLevel = 1)
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                specialEventFoodValuelLevel += deltaLevel;
                specialEventFoodValuelLevel = Mathf.Clamp(specialEventFoodValuelLevel, 1, 2500);
            }
            else 
            {
                foodValuelLevel += deltaLevel;
                foodValuelLevel = Mathf.Clamp(foodValuelLevel, 1, 2500);
            }

			EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.FoodValue);
            SetDataDirty();
        }

        /// <summary>
        /// No event copy exists, so this always changes the normal level, clamped to 1..1500.
        /// </summary>
        public void AddCriticValueLevel(int deltaLevel = 1)
        {
            criticValueLevel += deltaLevel;
            criticValueLevel = Mathf.Clamp(criticValueLevel, 1, 1500);

			EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.CriticValue);
            SetDataDirty();
        }

        /// <summary>
        /// Routed by mode like the food value level, clamped to 1..1500; note the event carries
        /// SkillType.CriticRate.
        /// </summary>
        public void AddKnifeCriticLevel(int deltaLevel = 1)
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                specialEventKnifeCriticLevel += deltaLevel;
                specialEventKnifeCriticLevel = Mathf.Clamp(specialEventKnifeCriticLevel, 1, 1500);
            }
            else 
            {
                knifeCriticLevel += deltaLevel;
                knifeCriticLevel = Mathf.Clamp(knifeCriticLevel, 1, 1500);
            }

			EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.CriticRate);
            SetDataDirty();
        }

        /// <summary>
        /// Clamped to 1..2000, and no event is sent, so listeners are not told of this change.
        /// </summary>
        public void AddKnifeEnduranceLevel(int deltaLevel)
        {
            knifeEnduranceLevel += deltaLevel;
            knifeEnduranceLevel = Mathf.Clamp(knifeEnduranceLevel, 1, 2000);
            SetDataDirty();
        }

        /// <summary>
        /// Normal-mode only and capped at 50, a much lower cap than the other skills.
        /// </summary>
        public void AddKnifeSpeedLevel(int deltaLevel = 1)
        {
            knifeSpeedLevel += deltaLevel;
            knifeSpeedLevel = Mathf.Clamp(knifeSpeedLevel, 1, 50);

			EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.KnifeSpeed);
            SetDataDirty();
        }

        /// <summary>
        /// Routed by mode, with both copies clamped to 1..200.
        /// </summary>
        public void AddCutWidthLevel(int deltaLevel = 1)
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                specialEventKnifeCutWidthLevel += deltaLevel;
                specialEventKnifeCutWidthLevel = Mathf.Clamp(specialEventKnifeCutWidthLevel, 1, 200);
            }
            else 
            {
                knifeCutWidthLevel += deltaLevel;
                knifeCutWidthLevel = Mathf.Clamp(knifeCutWidthLevel, 1, 200);
            }

			EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.CutWidth);
            SetDataDirty();
        }

        /// <summary>
        /// A kit at 0 is locked; the clamp's lower bound of 1 means any call, even with delta 0,
        /// leaves the kit at level 1 or more. Example: locked kit with delta 1 gives 1, which fires
        /// OnGarageKitUnlock with kit number 1 after the level-up event.
        /// </summary>
        public void AddGarageKit1Level(int deltaLevel)
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                specialEventGarageKit1Level += deltaLevel;
                specialEventGarageKit1Level = Mathf.Clamp(specialEventGarageKit1Level, 1, 2500);
                // Keeps the cached list in step with the field; IsGarageKitUnlocked reads only the
                // list. Needs Init to have run, or index 0 is out of range.
                specialEventGarageKitLevels[0] = specialEventGarageKit1Level;

                EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit1);

                // Fires whenever the clamped level equals 1, not only on the step from 0.
                if (specialEventGarageKit1Level == 1)
                {
                    EventSystem.S.Send(EventID.OnGarageKitUnlock, 1);
                }
            }
            else 
            {
                garageKit1Level += deltaLevel;
                garageKit1Level = Mathf.Clamp(garageKit1Level, 1, 2500);
                garageKitLevels[0] = garageKit1Level;

                EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit1);

                if (garageKit1Level == 1)
                {
                    EventSystem.S.Send(EventID.OnGarageKitUnlock, 1);
                }
            }
            SetDataDirty();
        }

        /// <summary>
        /// Same steps as kit 1 for kit 2, using list index 1 and unlock number 2.
        /// </summary>
        public void AddGarageKit2Level(int deltaLevel)
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                specialEventGarageKit2Level += deltaLevel;
                specialEventGarageKit2Level = Mathf.Clamp(specialEventGarageKit2Level, 1, 2500);
                specialEventGarageKitLevels[1] = specialEventGarageKit2Level;

                EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit2);

                if (specialEventGarageKit2Level == 1)
                {
                    EventSystem.S.Send(EventID.OnGarageKitUnlock, 2);
                }
            }
            else 
            {
                garageKit2Level += deltaLevel;
                garageKit2Level = Mathf.Clamp(garageKit2Level, 1, 2500);
                garageKitLevels[1] = garageKit2Level;

                EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit2);

                if (garageKit2Level == 1)
                {
                    EventSystem.S.Send(EventID.OnGarageKitUnlock, 2);
                }
            }
            SetDataDirty();
        }

        /// <summary>
        /// Same steps as kit 1 for kit 3, using list index 2 and unlock number 3.
        /// </summary>
        public void AddGarageKit3Level(int deltaLevel)
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                specialEventGarageKit3Level += deltaLevel;
                specialEventGarageKit3Level = Mathf.Clamp(specialEventGarageKit3Level, 1, 2500);
                specialEventGarageKitLevels[2] = specialEventGarageKit3Level;
            
                EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit3);

                if (specialEventGarageKit3Level == 1)
                {
                    EventSystem.S.Send(EventID.OnGarageKitUnlock, 3);
                }
            }
            else
            {
                garageKit3Level += deltaLevel;
                garageKit3Level = Mathf.Clamp(garageKit3Level, 1, 2500);
                garageKitLevels[2] = garageKit3Level;

                EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit3);

                if (garageKit3Level == 1)
                {
                    EventSystem.S.Send(EventID.OnGarageKitUnlock, 3);
                }
            }
            SetDataDirty();
        }

        /// <summary>
        /// Same steps as kit 1 for kit 4, using list index 3 and unlock number 4.
        /// </summary>
        public void AddGarageKit4Level(int deltaLevel)
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                specialEventGarageKit4Level += deltaLevel;
                specialEventGarageKit4Level = Mathf.Clamp(specialEventGarageKit4Level, 1, 2500);
                specialEventGarageKitLevels[3] = specialEventGarageKit4Level;

                EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit4);

                if (specialEventGarageKit4Level == 1)
                {
                    EventSystem.S.Send(EventID.OnGarageKitUnlock, 4);
                }
            }
            else
            {
                garageKit4Level += deltaLevel;
                garageKit4Level = Mathf.Clamp(garageKit4Level, 1, 2500);
                garageKitLevels[3] = garageKit4Level;

                EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit4);

                if (garageKit4Level == 1)
                {
                    EventSystem.S.Send(EventID.OnGarageKitUnlock, 4);
                }
            }
            SetDataDirty();
        }

        /// <summary>
        /// Same steps as kit 1 for kit 5, using list index 4 and unlock number 5.
        /// </summary>
        public void AddGarageKit5Level(int deltaLevel)
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                specialEventGarageKit5Level += deltaLevel;
                specialEventGarageKit5Level = Mathf.Clamp(specialEventGarageKit5Level, 1, 2500);
                specialEventGarageKitLevels[4] = specialEventGarageKit5Level;

                EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit5);

                if (specialEventGarageKit5Level == 1)
                {
                    EventSystem.S.Send(EventID.OnGarageKitUnlock, 5);
                }
            }
            else 
            {
                garageKit5Level += deltaLevel;
                garageKit5Level = Mathf.Clamp(garageKit5Level, 1, 2500);
                garageKitLevels[4] = garageKit5Level;

                EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit5);

                if (garageKit5Level == 1)
                {
                    EventSystem.S.Send(EventID.OnGarageKitUnlock, 5);
                }
            }
            SetDataDirty();
        }

        /// <summary>
        /// Same steps as kit 1 for kit 6, using list index 5 and unlock number 6.
        /// </summary>
        public void AddGarageKit6Level(int deltaLevel)
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                specialEventGarageKit6Level += deltaLevel;
                specialEventGarageKit6Level = Mathf.Clamp(specialEventGarageKit6Level, 1, 2500);
                specialEventGarageKitLevels[5] = specialEventGarageKit6Level;

                EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit6);

                if (specialEventGarageKit6Level == 1)
                {
                    EventSystem.S.Send(EventID.OnGarageKitUnlock, 6);
                }
            }
            else 
            {
                garageKit6Level += deltaLevel;
                garageKit6Level = Mathf.Clamp(garageKit6Level, 1, 2500);
                garageKitLevels[5] = garageKit6Level;

                EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit6);

                if (garageKit6Level == 1)
                {
                    EventSystem.S.Send(EventID.OnGarageKitUnlock, 6);
                }
            }
            SetDataDirty();
        }

        /// <summary>
        /// Same steps as kit 1 for kit 7, using list index 6 and unlock number 7.
        /// </summary>
        public void AddGarageKit7Level(int deltaLevel)
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                specialEventGarageKit7Level += deltaLevel;
                specialEventGarageKit7Level = Mathf.Clamp(specialEventGarageKit7Level, 1, 2500);
                specialEventGarageKitLevels[6] = specialEventGarageKit7Level;

                EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit7);

                if (specialEventGarageKit7Level == 1)
                {
                    EventSystem.S.Send(EventID.OnGarageKitUnlock, 7);
                }
            }
            else 
            {
                garageKit7Level += deltaLevel;
                garageKit7Level = Mathf.Clamp(garageKit7Level, 1, 2500);
                garageKitLevels[6] = garageKit7Level;

                EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit7);

                if (garageKit7Level == 1)
                {
                    EventSystem.S.Send(EventID.OnGarageKitUnlock, 7);
                }
            }
            SetDataDirty();
        }

        /// <summary>
        /// Same steps as kit 1 for kit 8, using list index 7, the last slot, and unlock number 8.
        /// </summary>
        public void AddGarageKit8Level(int deltaLevel)
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                specialEventGarageKit8Level += deltaLevel;
                specialEventGarageKit8Level = Mathf.Clamp(specialEventGarageKit8Level, 1, 2500);
                specialEventGarageKitLevels[7] = specialEventGarageKit8Level;
            
                EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit8);

                if (specialEventGarageKit8Level == 1)
                {
                    EventSystem.S.Send(EventID.OnGarageKitUnlock, 8);
                }
            }
            else 
            {
                garageKit8Level += deltaLevel;
                garageKit8Level = Mathf.Clamp(garageKit8Level, 1, 2500);
                garageKitLevels[7] = garageKit8Level;
            
                EventSystem.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit8);

                if (garageKit8Level == 1)
                {
                    EventSystem.S.Send(EventID.OnGarageKitUnlock, 8);
                }
            }
            SetDataDirty();
        }

        /// <summary>
        /// Takes a 1-based kit number and answers from the cached list of the active mode, where
        /// any level above 0 counts as unlocked.
        /// </summary>
        public bool IsGarageKitUnlocked(int index)
        {
            // Out-of-range numbers are pulled to the nearest kit: 0 checks kit 1 and 9 checks kit
            // 8.
            index = Mathf.Clamp(index, 1, 8);

            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent) 
            {
                return specialEventGarageKitLevels[index - 1] > 0;
            }

            return garageKitLevels[index - 1] > 0;
        }

        /// <summary>
        /// Raises the prestige level of the active mode and sets that mode's skills to 1 and its
        /// kits to 0, which locks them again. Coins and diamonds are left as they are.
        /// </summary>
        public void OnUpgradePrestigeLevel(int deltaLevel)
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                // The event reset covers only the skills that have event copies; critic value,
                // knife speed, endurance and offline time stay as they are.
                specialEventPrestigeLevel += deltaLevel;

                specialEventFoodValuelLevel = 1;
                specialEventKnifeCriticLevel = 1;
                specialEventKnifeCutWidthLevel = 1;

                specialEventGarageKit1Level = 0;
                specialEventGarageKit2Level = 0;
                specialEventGarageKit3Level = 0;
                specialEventGarageKit4Level = 0;
                specialEventGarageKit5Level = 0;
                specialEventGarageKit6Level = 0;
                specialEventGarageKit7Level = 0;
                specialEventGarageKit8Level = 0;

                // Zeroes the cached list as well as the fields, so IsGarageKitUnlocked reports
                // every kit locked right away.
                for (int i = 0; i < 8; ++i)
                    specialEventGarageKitLevels[i] = 0;
            }
            else 
            {
                // Prestige levels are not clamped here, unlike the skill levels.
                prestigeLevel += deltaLevel;

                // The normal reset also covers the normal-only skills, including offline time.
                offlineTimeLevel = 1;

                foodValuelLevel = 1;
                criticValueLevel = 1;

                knifeCriticLevel = 1;
                knifeEnduranceLevel = 1;
                knifeSpeedLevel = 1;

                knifeCutWidthLevel = 1;

                garageKit1Level = 0;
                garageKit2Level = 0;
                garageKit3Level = 0;
                garageKit4Level = 0;
                garageKit5Level = 0;
                garageKit6Level = 0;
                garageKit7Level = 0;
                garageKit8Level = 0;

                // Same cache reset for the normal list.
                for (int i = 0; i < 8; ++i)
                    garageKitLevels[i] = 0;
            }

            // Shared by both modes, so a prestige in either one clears it.
            clickRewardTime = 0;

            SetDataDirty();

            // Sent after the data is marked dirty, so listeners see all the reset values when they
            // react.
            EventSystem.S.Send(EventID.OnUpgradePrestigeLevel);
        }

        /// <summary>
        /// Maps a SkillType to the matching level, using the mode-aware getters where an event copy
        /// exists and the normal field where it does not.
        /// </summary>
        public int GetSkillLevel(SkillType skillType)
        {
            // Any SkillType not handled by the switch returns this default of 1.
            int level = 1;

            switch (skillType)
            {
                case SkillType.CriticRate:
                    level = GetKnifeCriticLevel();
                    break;
                case SkillType.CriticValue:
                    level = criticValueLevel;
                    break;

                case SkillType.FoodValue:
                    level = GetFoodValueLevel();
                    break;
                case SkillType.KnifeSpeed:
                    level = knifeSpeedLevel;
                    break;
                case SkillType.OfflineTime:
                    level = offlineTimeLevel;
                    break;

                case SkillType.CutWidth:
                    level = GetCutWidthLevel();
                    break;

                case SkillType.GarageKit1:
                    level = GetGarageKit1Level();
                    break;
                case SkillType.GarageKit2:
                    level = GetGarageKit2Level();
                    break;
                case SkillType.GarageKit3:
                    level = GetGarageKit3Level();
                    break;
                case SkillType.GarageKit4:
                    level = GetGarageKit4Level();
                    break;
                case SkillType.GarageKit5:
                    level = GetGarageKit5Level();
                    break;
                case SkillType.GarageKit6:
                    level = GetGarageKit6Level();
                    break;
                case SkillType.GarageKit7:
                    level = GetGarageKit7Level();
                    break;
                case SkillType.GarageKit8:
                    level = GetGarageKit8Level();
                    break;
            }

            return level;
        }

        /// <summary>
        /// This getter and the prestige and kit getters below each return the event copy during a
        /// special event and the normal field otherwise.
        /// </summary>
        public int GetFoodValueLevel()
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                return specialEventFoodValuelLevel;
            }
            return foodValuelLevel;  
        }

        public int GetKnifeCriticLevel()
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                return specialEventKnifeCriticLevel;
            }
            return knifeCriticLevel;  
        }

        public int GetCutWidthLevel()
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                return specialEventKnifeCutWidthLevel;
            }
            return knifeCutWidthLevel;  
        }

        /// <summary>
        /// Not used by GetSkillLevel; callers reach the prestige level through this method
        /// directly.
        /// </summary>
        public int GetPrestigeLevel()
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                return specialEventPrestigeLevel;
            }
            return prestigeLevel;  
        }

        /// <summary>
        /// A return of 0 means the kit is locked; the Add method clamps unlocked kits to 1..2500.
        /// </summary>
        public int GetGarageKit1Level()
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                return specialEventGarageKit1Level;
            }
            return garageKit1Level;
        }

        public int GetGarageKit2Level()
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                return specialEventGarageKit2Level;
            }
            return garageKit2Level;
        }

        public int GetGarageKit3Level()
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                return specialEventGarageKit3Level;
            }
            return garageKit3Level;
        }

        public int GetGarageKit4Level()
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                return specialEventGarageKit4Level;
            }
            return garageKit4Level;
        }

        public int GetGarageKit5Level()
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                return specialEventGarageKit5Level;
            }
            return garageKit5Level;
        }

        public int GetGarageKit6Level()
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                return specialEventGarageKit6Level;
            }
            return garageKit6Level;
        }

        public int GetGarageKit7Level()
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                return specialEventGarageKit7Level;
            }
            return garageKit7Level;
        }

        /// <summary>
        /// Last kit getter; together with GetSkillLevel it covers all eight kits.
        /// </summary>
        public int GetGarageKit8Level()
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                return specialEventGarageKit8Level;
            }
            return garageKit8Level;
        }
    }
}
