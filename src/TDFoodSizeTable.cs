/*
 * Loads the "FoodSize" table keyed by level and gives its values as numbers: the upgrade cost of
 * one level, the summed cost over a range of levels, and the cut width for a level. Unlike the
 * critical value table, no buff changes these values. Every helper reads through GetData, so Parse
 * must already have loaded the level.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using Qarth;
    using System.Collections.Generic;
    using System.Globalization;

    public static class TDFoodSizeTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "FoodSize");
        private static Dictionary<int, TDFoodSize> m_DataCache = new Dictionary<int, TDFoodSize>();
        private static List<TDFoodSize> m_DataList = new List<TDFoodSize>();

        #region Internal

        static void CompleteRowAdd(TDFoodSize tdData)
        {
        }

        /// <summary>
        /// Gets the upgrade cost.
        /// </summary>
        /// <returns>The upgrade cost.</returns> 
        /// <param name="level">Level.</param>
        public static double GetUpgradeCost(int level)
        {
            // Throws NullReferenceException when the level is missing, because GetData then
            // returns null. The invariant culture keeps the decimal point the same across locales.
            double _cost = double.Parse(GetData(level).cost, CultureInfo.InvariantCulture);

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
            // Both bounds are capped at 200, so levels from 200 up are never charged; going from
            // 195 to 250 sums only levels 195 to 199.
            fromLevel = Mathf.Min(fromLevel, 200);
            toLevel = Mathf.Min(toLevel, 200);

            double _cost = 0;
            // Adds the levels from fromLevel to toLevel − 1: going from 10 to 12 gives cost(10) +
            // cost(11). If fromLevel ≥ toLevel the result is 0.
            for (int level = fromLevel; level < toLevel; ++level)
            {
                _cost += GetUpgradeCost(level);
            }

            return _cost;
        }

        /// <summary>
        /// Gets the cut width.
        /// </summary>
        /// <returns>The cut width.</returns>
        /// <param name="level">Level.</param>
        public static float GetCutWidth(int level)
        {
            // The size column is used directly as the width, so "1.5" gives 1.5f; a missing level
            // throws as in GetUpgradeCost.
            return float.Parse(GetData(level).size, CultureInfo.InvariantCulture);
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
            int[] filedIndex = dataR.GetFieldIndex(TDFoodSize.GetFieldHeadIndex());
            for (int i = 0; i < count; i++)
            {
                TDFoodSize memberInstance = new TDFoodSize();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDFoodSize"));
        }

        static void OnAddRow(TDFoodSize memberInstance)
        {
            int key = memberInstance.level;
            // The first row for a level wins; later ones are logged and skipped.
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDFoodSizeTable Id already exists {0}", key));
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

        public static List<TDFoodSize> dataList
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
        public static TDFoodSize GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDFoodSize", key));
            return null;
        }

        #endregion
    }
}
