/*
 * Works out offline earnings and offers them to the player. Init registers it as a one-second
 * TimeUpdateMgr observer and subscribes to entering the special event. On start and on resume, it
 * measures the seconds since a stored last-play timestamp (the special-event one while inside the
 * event) and caps them by the player's offline-time level. Past two minutes, it opens the offline
 * panel with coins scaled by food value and prestige. Other managers call GetOfflineSecondsInInt
 * to advance their own timers after a pause.
 */
using System;
using UnityEngine;
using Qarth;
using System.Collections.Generic;

namespace SydaTia.Game
{
    /// <summary>
    /// 离线时间管理器
    /// </summary>
    public class OfflineTimeMgr : TSingleton<OfflineTimeMgr>, ITimeObserver
    {
        /// <summary>
        /// Registration with TimeUpdateMgr is what lets its OnStart and OnResume callbacks reach
        /// this object.
        /// </summary>
        public void Init()
        {
            TSingleton<TimeUpdateMgr>.S.AddObserver(this);
            RegisterEvents();
        }

        private void RegisterEvents()
        {
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnEnterSpecialEvent, HandleEvent);
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnExitSpecialEvent, HandleEvent);
        }

        private void UnregisterEvents()
        {
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnEnterSpecialEvent, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnExitSpecialEvent, HandleEvent);
        }

        private void HandleEvent(int id, params object[] param)
        {
            switch ((EventID)id)
            {
                case EventID.OnEnterSpecialEvent:
                    OnEnterSpecialEvent();
                    break;
                case EventID.OnExitSpecialEvent:
                    OnExitSpecialEvent();
                    break;
            }
        }

        private void OnEnterSpecialEvent()
        {
            // The check runs 1.5 seconds after entering, scheduled on GameplayMgr's MonoBehaviour
            // rather than synchronously inside the event dispatch.
            TMonoSingleton<GameplayMgr>.S.GetComponent<MonoBehaviour>().CallWithDelay(() =>
            {
                CheckSpecialEventOfflineReward();
            }, 1.5f);
        }

        private void OnExitSpecialEvent()
        {

        }

        public int GetTickInterval()
        {
            return 1;
        }

        public int GetTickCount()
        {
            return -1;
        }

        public int GetTotalSeconds()
        {
            return -1;
        }

        public void OnFinished()
        {

        }

        public void OnPause()
        {

        }

        /// <summary>
        /// After a pause, the timestamp follows the world the player is in: the special-event one
        /// while inside the event, otherwise the normal last-play time.
        /// </summary>
        public void OnResume()
        {
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
                CheckSpecialEventOfflineReward();
            else
                CheckLoginOfflineReward();
        }

        public void OnStart()
        {
            CheckLoginOfflineReward();
        }

        public void OnTick(int count)
        {

        }

        public bool ShouldRemoveWhenAreaChanged()
        {
            return false;
        }

        /// <summary>
        /// Same as the login check but measured from specialEventLastPlayTime; the cap still uses
        /// the shared offlineTimeLevel.
        /// </summary>
        private void CheckSpecialEventOfflineReward()
        {
            //获取离线时间
            double offlineTime = GetOfflineSeconds(TSingleton<GameDataMgr>.S.GetPlayerInfoData().specialEventLastPlayTime);

            //根据离线等级取出最大离线时间
            float specialEventMaxOfflineTime = TDOfflineTimeTable.GetOfflineValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().offlineTimeLevel) * 60;

            //实际离线时间，有最大离线时限制
            offlineTime = Math.Min(offlineTime, specialEventMaxOfflineTime);

            // 特殊活动下，离线时间低于2分钟不提示离线收益
            ClaimOfflineReward(offlineTime, 120);
        }

        /// <summary>
        /// The table value for offlineTimeLevel times 60 is used as a seconds cap; e.g. a value of
        /// 120 caps at 7200 s, so 5 hours away counts as 2 hours. A negative span, from a clock set
        /// back, stays negative and falls under the 120 s threshold.
        /// </summary>
        private void CheckLoginOfflineReward()
        {
            //获取离线时间
            double offlineTime = GetOfflineSeconds(TSingleton<GameDataMgr>.S.GetPlayerInfoData().lastPlayTime);

            //根据离线等级取出最大离线时间
            float maxOfflineTime = TDOfflineTimeTable.GetOfflineValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().offlineTimeLevel) * 60;

            //实际离线时间，有最大离线时限制
            offlineTime = Math.Min(offlineTime, maxOfflineTime);

            // 登录下，离线时间低于2分钟不提示离线收益
            ClaimOfflineReward(offlineTime, 120);
        }

        //领取离线收益
        private void ClaimOfflineReward(double offlineTime, int minOfflineTime)
        {
            // Below the threshold no coins are offered; the special-event tip panel may open
            // instead, but only while the event is open and the tip has not been shown yet.
            if (offlineTime < minOfflineTime)
            {
                if (!TSingleton<SpecialEventMgr>.S.IsTipPanelShowed && TSingleton<SpecialEventMgr>.S.IsSpecialEventOpen)
                    TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.ActivityTipPanel, null, null);

                return;
            }

            double currentCoinValue = TDFoodValueTable.GetCutValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetFoodValueLevel());
            int prestigeFactor = TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetPrestigeLevel());
            // Example: cut value 3, prestige factor 2 and 600 s offline give 3 / 1.5 * 2 * 600 =
            // 2400 coins.
            double offlineCoins = currentCoinValue / 1.5 * prestigeFactor * offlineTime;
            // A zero or negative result, e.g. from a zero cut value, opens no panel.
            if (offlineCoins > 0)
            {
                // The panel receives the coins and then the capped time.
                TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.OfflinePanel, null, offlineCoins, offlineTime);
            }
        }

        public double CalculateOfflineRewardInCurArea(double offlineTime, Dictionary<int, double> propBoostDic)
        {
            // Country 1 and area 1 are fixed here.
            return CalculateOfflineRewardInSelectedArea(offlineTime, 1, 1, propBoostDic);
        }

        public double CalculateOfflineRewardInSelectedArea(double offlineTime, int countryId, int areaId, Dictionary<int, double> boostDic)
        {
            double value = 0;
            double maxTime = 0;

            // A null boostDic leaves maxTime at 0; otherwise maxTime becomes the longest boost
            // duration, e.g. {5: 30, 7: 90} gives 90.
            if (boostDic != null)
            {
                // 计算道具加速的时间
                foreach (int propId in boostDic.Keys)
                {
                    maxTime = Math.Max(maxTime, boostDic[propId]);
                }
            }

            double leftTime = Math.Max(offlineTime - maxTime, 0);

            return value;
        }

        public int GetOfflineSecondsInInt()
        {
            double offLineSeconds = GetOfflineSeconds(TSingleton<GameDataMgr>.S.GetPlayerInfoData().lastPlayTime);

            // Spans beyond Int32.MaxValue seconds, such as from an epoch-zero timestamp, are
            // clamped so the cast cannot overflow.
            if (offLineSeconds > Int32.MaxValue)
                return Int32.MaxValue;
            else
                return (int)offLineSeconds;
        }

        //获取离线时间
        public double GetOfflineSeconds(string lastPlayTime)
        {
            // Local time is used, and the result can be fractional.
            System.DateTime curDate = System.DateTime.Now;
            System.DateTime lastDateTime = GetLastPlayDate(lastPlayTime);

            TimeSpan ts = curDate - lastDateTime;
            return ts.TotalSeconds;
        }

        // 获取上次在线时间
        public System.DateTime GetLastPlayDate(string lastPlayTime)
        {
            // "0" marks no recorded play time and maps to now, giving about zero offline seconds.
            // Otherwise the string is read as seconds since the Unix epoch; if it fails to parse,
            // TryParse leaves 0 and the epoch itself is returned.
            if (lastPlayTime != "0")
            {
                System.DateTime time1970 = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
                long lastTimeSeconds;
                long.TryParse(lastPlayTime, out lastTimeSeconds);
                return time1970.AddSeconds(lastTimeSeconds);
            }
            else
            {
                return System.DateTime.Now;
            }
        }
    }
}
