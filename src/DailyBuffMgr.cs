using System;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Each day has one buff from the DailyBuffConfig table (the rows take turns by date). Every
    /// rewarded ad counts toward it; once ADUnlockCount ads are watched that day, the buff is
    /// active until the day ends. The day's buff and count are kept in PlayerPrefs.
    /// </summary>
    public class DailyBuffMgr : TSingleton<DailyBuffMgr>
    {
        private const string DAY_KEY = "DailyBuffDay";
        private const string AD_COUNT_KEY = "DailyBuffAdCount";
        private const string BUFF_ID_KEY = "DailyBuffId";

        private TDDailyBuffConfig m_Buff;
        private int m_AdCount;

        public void Init()
        {
            int today = (int)(DateTime.Now.Date - new DateTime(1970, 1, 1)).TotalDays;
            if (PlayerPrefs.GetInt(DAY_KEY, -1) != today)
            {
                PlayerPrefs.SetInt(DAY_KEY, today);
                PlayerPrefs.SetInt(AD_COUNT_KEY, 0);
                PlayerPrefs.SetInt(BUFF_ID_KEY, TDDailyBuffConfigTable.dataList[today % TDDailyBuffConfigTable.count].buffID);
            }
            m_AdCount = PlayerPrefs.GetInt(AD_COUNT_KEY, 0);
            m_Buff = TDDailyBuffConfigTable.GetData(PlayerPrefs.GetInt(BUFF_ID_KEY, 0));
            EventSystem.S.Send(EventID.OnDailyBuffMgrInited);
        }

        public void AddAdCount(int count = 1)
        {
            m_AdCount += count;
            PlayerPrefs.SetInt(AD_COUNT_KEY, m_AdCount);
            EventSystem.S.Send(EventID.OnWatchedAd);
        }

        /// <summary>
        /// The share of today's ads watched, up to 1.
        /// </summary>
        public float GetBuffProgress
        {
            get { return Math.Min(1f, m_AdCount * 1f / m_Buff.aDUnlockCount); }
        }

        public int GetLeftAdCount
        {
            get { return Math.Max(0, m_Buff.aDUnlockCount - m_AdCount); }
        }

        /// <summary>
        /// The text of today's buff, with its value in percent.
        /// </summary>
        public string GetBuffContent
        {
            get { return string.Format(TDLanguageTable.Get("dailybuff_" + m_Buff.buffType), m_Buff.buffVale); }
        }

        /// <summary>
        /// Today's buff value as a fraction (BuffVale is in percent).
        /// </summary>
        public float GetBuffValue
        {
            get { return m_Buff.buffVale / 100f; }
        }

        public bool IsBuffActive(BuffEnum buff)
        {
            return m_Buff != null && m_Buff.buffEnum == buff && GetBuffProgress >= 1f;
        }

        public bool CostDiscountBuffActive()
        {
            return IsBuffActive(BuffEnum.CostDiscountBuff);
        }

        public bool KnifeCriticBuffActive()
        {
            return IsBuffActive(BuffEnum.KnifeCriticBuff);
        }
    }
}
