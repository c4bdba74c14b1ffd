/*
 * Keeps the prestige levels in memory, keyed by level. Parse, handed to the TDTableMetaData named
 * "PrestigeConfig", rebuilds a dictionary by level and a list in file order. GetFactor and
 * GetUpgradeCost each read one row through GetData. The factor multiplies coin rewards such as the
 * lucky wheel's gold, and the cost is the text column parsed as a double.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using Qarth;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// Prestige levels keyed by level.
    /// </summary>
    public static class TDPrestigeConfigTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "PrestigeConfig");
        private static Dictionary<int, TDPrestigeConfig> m_DataCache = new Dictionary<int, TDPrestigeConfig>();
        private static List<TDPrestigeConfig> m_DataList = new List<TDPrestigeConfig>();

        #region Internal

        static void CompleteRowAdd(TDPrestigeConfig tdData)
        {
        }

        /// <summary>
        /// The coin factor at a prestige level.
        /// </summary>
        public static int GetFactor(int level)
        {
            // The level must be a row of the table, since GetData gives null for a missing one.
            return GetData(level).factor;
        }

        /// <summary>
        /// The coins it costs to reach a prestige level.
        /// </summary>
        public static double GetUpgradeCost(int level)
        {
            // Invariant culture makes a decimal point in the cost text read the same under every
            // device locale. Unlike TDLevelTable costs, no daily discount applies here.
            return double.Parse(GetData(level).cost, CultureInfo.InvariantCulture);
        }

        #endregion


        #region General

        public static TDTableMetaData metaData { get { return m_MetaData; } }

        /// <summary>
        /// Replaces all cached rows.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            // Clearing first means rows from an earlier parse or Reload never mix with the new
            // ones.
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int count = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDPrestigeConfig.GetFieldHeadIndex());
            for (int i = 0; i < count; i++)
            {
                TDPrestigeConfig memberInstance = new TDPrestigeConfig();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDPrestigeConfig"));
        }

        /// <summary>
        /// The first row for a given key wins.
        /// </summary>
        static void OnAddRow(TDPrestigeConfig memberInstance)
        {
            int key = memberInstance.level;
            // A repeated level is logged and skipped, so dataList and count stay in step.
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDPrestigeConfigTable Id already exists {0}", key));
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

        public static List<TDPrestigeConfig> dataList
        {
            get
            {
                // Returns the cached list itself, so changes made by a caller alter the table.
                return m_DataList;
            }
        }

        /// <summary>
        /// Get the specified key.
        /// </summary>
        /// <param name="key">Key.</param>
        public static TDPrestigeConfig GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDPrestigeConfig", key));
            return null;
        }

        #endregion
    }
}
