/*
 * Tracks a time-limited special event: whether it is open, whether the player is inside it, and
 * its countdown. Init restores persisted flags from PlayerPrefs and starts the event when the
 * remote switch is on, it has not ended and food level exceeds 50; a skill level-up re-checks the
 * same conditions. StartSpecialEvent fixes a three-day end time, persisted so restarts keep it,
 * and registers as a one-second TimeUpdateMgr observer whose ticks and offline seconds count down
 * m_LeftTime. OnFinished closes the event for good, and Enter/ExitSpecialEvent switch the world
 * and notify listeners such as OfflineTimeMgr.
 */
using System;
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class SpecialEventMgr : TSingleton<SpecialEventMgr>, ITimeObserver
    {
        // 特殊活动持续周期
        private int m_SpecialEventOpenTime = 20;

        private bool m_IsSpecialEventOpen; // 活动是否开启
        private bool m_IsInSpecialEvent; // 活动是否进行中
        /// <summary>
        /// Each of the three flags below is mirrored in PlayerPrefs under its key as 1 or 0.
        /// </summary>
        private string m_IsRewardClaimedKey = "IsRewardClaimed";
        private bool m_IsRewardClaimed; // 活动是否领取奖励
        private string m_IsTipPanelShowedKey = "IsTipPanelShowed";
        private bool m_IsTipPanelShowed; // 活动提示面板是否已显示
        private string m_IsActivityEndKey = "IsActivityEnd";
        private bool m_IsActivityEnd; // 活动是否已结束

        private int m_CurTickCount;
        private int m_LeftTime;
        /// <summary>
        /// Seconds left when StartSpecialEvent ran; ticks and offline time are subtracted from this
        /// snapshot.
        /// </summary>
        private int m_InitLeftTime;

        private DateTime m_EndTime;

        /// <summary>
        /// These setters change memory only; persisting goes through OnRewardClaimed,
        /// OnTipPanelShowed and OnSpecialEventEnd.
        /// </summary>
        public bool IsInSpecialEvent { get => m_IsInSpecialEvent; set => m_IsInSpecialEvent = value; }
        public bool IsSpecialEventOpen { get => m_IsSpecialEventOpen; set => m_IsSpecialEventOpen = value; }
        public bool IsTipPanelShowed { get => m_IsTipPanelShowed; set => m_IsTipPanelShowed = value; }
        public bool IsRewardClaimed { get => m_IsRewardClaimed; set => m_IsRewardClaimed = value; }
        public bool IsActivityEnd { get => m_IsActivityEnd; set => m_IsActivityEnd = value; }

        private string m_EndTimeKey = "EndTime";


        public void Init()
        {
            // Being inside the event always starts false for a session; only the persisted flags
            // are restored.
            m_IsInSpecialEvent = false;
            RegisterEvent();
            m_IsRewardClaimed = PlayerPrefs.GetInt(m_IsRewardClaimedKey, 0) == 1;
            m_IsTipPanelShowed = PlayerPrefs.GetInt(m_IsTipPanelShowedKey, 0) == 1;
            m_IsActivityEnd = PlayerPrefs.GetInt(m_IsActivityEndKey, 0) == 1;

            // 玩家食物等级超过50
            if (AbTestActor.IsSpecialEventOpen()
                && !m_IsActivityEnd
                && TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel > 50)
            {
                StartSpecialEvent();
            }
        }

        private void RegisterEvent()
        {
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnSkillLevelUp, HandleEvent);
        }

        private void HandleEvent(int id, params object[] param)
        {
            if ((EventID)id == EventID.OnSkillLevelUp)
            {
                // The extra !m_IsSpecialEventOpen check keeps repeated level-ups from starting the
                // event again once it is open.
                if (AbTestActor.IsSpecialEventOpen()
                    && !m_IsActivityEnd
                    && TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel > 50
                    && !m_IsSpecialEventOpen)
                {
                    StartSpecialEvent();
                }
            }
        }

        // 领取没副本里主厨进度对应的奖励
        public bool IsHaveReward()
        {
            // Reward rows are looked up by id 1000100 + i for i from 1 to the table count, e.g.
            // 1000101 and 1000102; the result is true as soon as any row's condition is at or
            // below the special-event prestige level.
            int prestigeLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().specialEventPrestigeLevel;

            for (int i = 1; i <= TDActivityRewardTable.count; i++)
            {
                int id = 1000100 + i;
                TDActivityReward data = TDActivityRewardTable.GetData(id);

                if (data.conditonValue <= prestigeLevel)
                {
                    return true;
                }
            }
            return false;
        }

        public float GetProgress()
        {
            int curPrestigeLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetPrestigeLevel();

            // The goal is the food level listed for the next prestige level, e.g. prestige 1
            // targets 220.
            int totalFoodValueLevel = GetFoodValueLevelOfThisPrestige(curPrestigeLevel + 1);

            // Example: level 110 of 220 gives 0.5.
            float foodValueLevelProgress = (float)TSingleton<GameDataMgr>.S.GetPlayerInfoData().specialEventFoodValuelLevel / totalFoodValueLevel;

            // Level 1 counts as no progress.
            if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().specialEventFoodValuelLevel == 1)
            {
                foodValueLevelProgress = 0;
            }

            // Enough special-event coins for the next prestige upgrade forces full progress;
            // otherwise the bar is held at 0.99 at most.
            if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().SpecialEventCoinNum >= TDPrestigeConfigTable.GetUpgradeCost(curPrestigeLevel + 1))
            {
                foodValueLevelProgress = 1;
            }
            else
            {
                foodValueLevelProgress = Mathf.Clamp(foodValueLevelProgress, 0, 0.99f);
            }

            return foodValueLevelProgress;
        }

        /// <summary>
        /// Fixed thresholds for prestige 2 through 7; any other level, including 1 or anything
        /// above 7, gets 1100.
        /// </summary>
        private int GetFoodValueLevelOfThisPrestige(int prestigeLevel)
        {
            int foodValuelLevel = 1;
            if (prestigeLevel == 2)
            {
                foodValuelLevel = 220;
            }
            else if (prestigeLevel == 3)
            {
                foodValuelLevel = 360;
            }
            else if (prestigeLevel == 4)
            {
                foodValuelLevel = 500;
            }
            else if (prestigeLevel == 5)
            {
                foodValuelLevel = 620;
            }
            else if (prestigeLevel == 6)
            {
                foodValuelLevel = 740;
            }
            else if (prestigeLevel == 7)
            {
                foodValuelLevel = 890;
            }
            else
            {
                foodValuelLevel = 1100;
            }

            return foodValuelLevel;
        }

        public void EnterSpecialEvent()
        {
            // Set before the broadcast, so listeners of OnEnterSpecialEvent and
            // OfflineTimeMgr.OnResume already see IsInSpecialEvent as true.
            m_IsInSpecialEvent = true;
            TSingleton<WorldController>.S.EnterSpecialEvent();
            TSingleton<EventSystem>.S.Send(EventID.OnEnterSpecialEvent);
        }

        public void ExitSpecialEvent()
        {
            m_IsInSpecialEvent = false;
            TSingleton<WorldController>.S.ExitSpecialEvent();
            TSingleton<EventSystem>.S.Send(EventID.OnExitSpecialEvent);
        }

        public void OnRewardClaimed()
        {
            m_IsRewardClaimed = true;
            PlayerPrefs.SetInt(m_IsRewardClaimedKey, 1);
        }

        public void OnTipPanelShowed()
        {
            m_IsTipPanelShowed = true;
            PlayerPrefs.SetInt(m_IsTipPanelShowedKey, 1);
        }

        public void StartSpecialEvent()
        {
            // 活动开启状态
            m_IsSpecialEventOpen = true;
            // Each start clears the reward-claimed flag, in memory and in PlayerPrefs.
            m_IsRewardClaimed = false;
            PlayerPrefs.SetInt(m_IsRewardClaimedKey, 0);
            m_CurTickCount = 0;
            m_SpecialEventOpenTime = 3 * 24 * 3600;

            var endTimeStr = PlayerPrefs.GetString(m_EndTimeKey, string.Empty);

            // Only the first start writes an end time; later starts, including after an app
            // restart, parse the stored one, so the three days run from the first start. Example:
            // a stored end 10 hours ahead gives m_LeftTime 36000.
            if (string.IsNullOrEmpty(endTimeStr))
            {
                m_EndTime = DateTime.Now.AddSeconds(m_SpecialEventOpenTime);
                PlayerPrefs.SetString(m_EndTimeKey, m_EndTime.ToString());
            }
            else
            {
                m_EndTime = DateTime.Parse(endTimeStr);
            }
            // A stored end already in the past gives a negative value here; SetLeftTime floors
            // later values at 0.
            m_LeftTime = (int)(m_EndTime - DateTime.Now).TotalSeconds;
            m_InitLeftTime = m_LeftTime;
            TSingleton<TimeUpdateMgr>.S.AddObserver(this);

            TSingleton<EventSystem>.S.Send(EventID.OnSpecialEventStart);
            Log.i("Special event start");
        }

        // 特殊活动结束
        private void OnSpecialEventEnd()
        {
            TSingleton<TimeUpdateMgr>.S.RemoveObserver(this);
            m_CurTickCount = 0;
            // Persisting IsActivityEnd stops both Init and the level-up handler from starting the
            // event again.
            m_IsActivityEnd = true;
            PlayerPrefs.SetInt(m_IsActivityEndKey, 1);

            // 通知特殊活动结束
            TSingleton<EventSystem>.S.Send(EventID.OnSpecialEventEnd);

            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.ActivityEndPanel, null, null);

            Log.i("Special event end");
        }

        public int GetLeftTime()
        {
            return m_LeftTime;
        }

        private void SetLeftTime()
        {
            // Example: 36000 s at start, 50 ticks, then a resume after 600 s offline gives 36000 -
            // 650 = 35350.
            m_LeftTime = m_InitLeftTime - m_CurTickCount;
            m_LeftTime = Mathf.Max(m_LeftTime, 0);
        }

        public int GetTickCount()
        {
            return m_CurTickCount;
        }

        public int GetTickInterval()
        {
            return 1;
        }

        public int GetTotalSeconds()
        {
            // Computed from the stored end time at each call, independent of the tick count.
            return (int)(m_EndTime - DateTime.Now).TotalSeconds;
        }

        public void OnFinished()
        {
            OnSpecialEventEnd();
        }

        public void OnPause()
        {

        }

        public void OnResume()
        {
            // Offline seconds come from the normal lastPlayTime, clamped to Int32.MaxValue.
            m_CurTickCount += TSingleton<OfflineTimeMgr>.S.GetOfflineSecondsInInt();
            SetLeftTime();
        }

        public void OnStart()
        {

        }

        public void OnTick(int count)
        {
            m_CurTickCount++;
            SetLeftTime();
        }

        public bool ShouldRemoveWhenAreaChanged()
        {
            return false;
        }
    }
}
