/*
 * Loads the "activity_reward" table into a static dictionary keyed by reward id and a list in file
 * order. Parse clears both, reads each row, stores it unless its id repeats, then calls the row's
 * Reset to cache its icon name. Reload re-runs Parse, and GetData logs a warning and returns null
 * for an unknown id.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using Qarth;
    using System.Collections.Generic;

    public static class TDActivityRewardTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "activity_reward");
        private static Dictionary<int, TDActivityReward> m_DataCache = new Dictionary<int, TDActivityReward>();
        private static List<TDActivityReward> m_DataList = new List<TDActivityReward>();

        #region Internal

        static void CompleteRowAdd(TDActivityReward tdData)
        {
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
            int[] filedIndex = dataR.GetFieldIndex(TDActivityReward.GetFieldHeadIndex());
            for (int i = 0; i < count; i++)
            {
                TDActivityReward memberInstance = new TDActivityReward();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                // Must come after ReadRow, because TDActivityReward.Reset reads rewardType and
                // rewardIValue; it also runs for duplicate rows that OnAddRow dropped.
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDActivityReward"));
        }

        static void OnAddRow(TDActivityReward memberInstance)
        {
            int key = memberInstance.id;
            // The first row with an id is kept; later rows with the same id are logged and
            // skipped.
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDActivityRewardTable Id already exists {0}", key));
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

        public static List<TDActivityReward> dataList
        {
            get
            {
                // Callers get the live list, not a copy.
                return m_DataList;
            }
        }

        /// <summary>
        /// Get the specified key.
        /// </summary>
        /// <param name="key">Key.</param>
        public static TDActivityReward GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDActivityReward", key));
            return null;
        }

        #endregion
    }
}
