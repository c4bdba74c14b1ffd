/*
 * Loads the "DailyBuffConfig" table into a static dictionary keyed by buffID and a list in file
 * order. Parse clears both, reads every row, keeps the first row for each id, then calls Reset so
 * the row's buffEnum is set. Reload re-runs Parse. GetData logs a warning and returns null for an
 * unknown id.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using Qarth;
    using System.Collections.Generic;

    public static class TDDailyBuffConfigTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "DailyBuffConfig");
        private static Dictionary<int, TDDailyBuffConfig> m_DataCache = new Dictionary<int, TDDailyBuffConfig>();
        private static List<TDDailyBuffConfig> m_DataList = new List<TDDailyBuffConfig>();

        #region Internal

        static void CompleteRowAdd(TDDailyBuffConfig tdData)
        {
        }

        #endregion


        #region General

        public static TDTableMetaData metaData { get { return m_MetaData; } }

        public static void Parse(byte[] fileData)
        {
            // Clearing happens before any row is read. If a row's Reset throws, only the rows
            // added up to that point remain.
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int count = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDDailyBuffConfig.GetFieldHeadIndex());
            for (int i = 0; i < count; i++)
            {
                TDDailyBuffConfig memberInstance = new TDDailyBuffConfig();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                // Runs for duplicate rows too, so a duplicate with a bad BuffType still stops the
                // parse.
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDDailyBuffConfig"));
        }

        static void OnAddRow(TDDailyBuffConfig memberInstance)
        {
            int key = memberInstance.buffID;
            // The first row for a buffID wins; later ones are logged and kept out of both
            // collections.
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDDailyBuffConfigTable Id already exists {0}", key));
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

        public static List<TDDailyBuffConfig> dataList
        {
            get
            {
                // This is the live list, not a copy.
                return m_DataList;
            }
        }

        /// <summary>
        /// Get the specified key.
        /// </summary>
        /// <param name="key">Key.</param>
        public static TDDailyBuffConfig GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDDailyBuffConfig", key));
            return null;
        }

        #endregion
    }
}
