/*
 * Loads the "CriticValue" table keyed by level and turns its string columns into numbers for
 * upgrades. It gives the cost of one level, the summed cost over a range, the critical chance as a
 * fraction, and whether a level is a big update. When the matching buff is active, the daily buff
 * singleton adjusts the cost and the critical value. Every accessor goes through GetData, so Parse
 * must already have loaded the level.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using Qarth;
    using System.Collections.Generic;
    using System.Globalization;

    public static class TDCriticValueTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "CriticValue");
        private static Dictionary<int, TDCriticValue> m_DataCache = new Dictionary<int, TDCriticValue>();
        private static List<TDCriticValue> m_DataList = new List<TDCriticValue>();

        #region Internal

        static void CompleteRowAdd(TDCriticValue tdData)
        {

        }

        /// <summary>
        /// Gets the upgrade cost.
        /// </summary>
        /// <returns>The upgrade cost.</returns> 
        /// <param name="level">Level.</param>
        public static double GetUpgradeCost(int level)
        {
            // A level missing from the table makes GetData return null, so reading cost throws
            // NullReferenceException. The invariant culture makes "12.5" parse the same on every
            // device locale.
            double _cost = double.Parse(GetData(level).cost, CultureInfo.InvariantCulture);

            // 成本侦查
            if (TSingleton<DailyBuffMgr>.S.CostDiscountBuffActive())
            {
                // A cost of 200 with a buff value of 0.2 gives 200 × 0.8 = 160.
                _cost *= (1 - TSingleton<DailyBuffMgr>.S.GetBuffValue);
            }

            return _cost;
        }

        /// <summary>
        /// Gets the upgrade levels cost.
        /// </summary>
        /// <returns>The upgrade levels cost.</returns>
        /// <param name="fromLevel">From level.</param>
        /// <param name="toLevel">To level.</param>
        public static double GetUpgradeLevelsCost(int fromLevel, int toLevel)
        {
            // Both ends are capped at 1500, so no level at or above 1500 is ever charged; going
            // from 1499 to 1600 costs only level 1499.
            fromLevel = Mathf.Min(fromLevel, 1500);
            toLevel = Mathf.Min(toLevel, 1500);

            double _cost = 0;
            // Sums the levels from fromLevel up to toLevel − 1: going from 3 to 5 adds the costs
            // of levels 3 and 4. If fromLevel ≥ toLevel the result is 0. Each level gets the
            // discount on its own.
            for (int level = fromLevel; level < toLevel; ++level)
            {
                _cost += GetUpgradeCost(level);
            }

            return _cost;
        }

        /// <summary>
        /// Gets the critic value.
        /// </summary>
        /// <returns>The critic value.</returns>
        /// <param name="level">Level.</param>
        public static float GetCriticValue(int level)
        {
            // The sheet stores a percentage, so "25" becomes 0.25.
            float _percent = float.Parse(GetData(level).criticValue, CultureInfo.InvariantCulture) / 100;

            // 暴击侦查
            if (TSingleton<DailyBuffMgr>.S.KnifeCriticBuffActive())
            {
                // A value of 0.25 with a buff value of 0.1 gives 0.25 × 1.1 = 0.275.
                _percent *= (1 + TSingleton<DailyBuffMgr>.S.GetBuffValue);
            }

            return _percent;
        }

        /// <summary>
        /// Determines whether this instance is big update the specified level.
        /// </summary>
        /// <returns><c>true</c> if this instance is big update the specified level; otherwise, <c>false</c>.</returns>
        /// <param name="level">Level.</param>
        public static bool IsBigUpdate(int level)
        {
            // Throws NullReferenceException for a level that is not in the table.
            return GetData(level).bigUpdate;
        }

        #endregion


        #region General

        public static TDTableMetaData metaData { get { return m_MetaData; } }

        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int count = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDCriticValue.GetFieldHeadIndex());
            for (int i = 0; i < count; i++)
            {
                TDCriticValue memberInstance = new TDCriticValue();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDCriticValue"));
        }

        static void OnAddRow(TDCriticValue memberInstance)
        {
            int key = memberInstance.level;
            // The first row for a level wins; repeats are logged and dropped.
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDCriticValueTable Id already exists {0}", key));
                return;
            }
            m_DataCache.Add(key, memberInstance);
            m_DataList.Add(memberInstance);
            
        }

        public static void Reload(byte[] fileData)
        {
            Parse(fileData);
        }

        public static int count
        {
            get
            {
                return m_DataCache.Count;
            }
        }

        public static List<TDCriticValue> dataList
        {
            get
            {
                return m_DataList;
            }
        }

        /// <summary>
        /// Get the specified key.
        /// </summary>
        /// <param name="key">Key.</param>
        public static TDCriticValue GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDCriticValue", key));
            return null;
        }

        #endregion
    }
}
