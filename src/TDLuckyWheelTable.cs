/*
 * Keeps the lucky wheel prizes in memory and picks the prize a roll wins. Parse, handed to the
 * TDTableMetaData named "LuckyWheel", rebuilds a dictionary by id and a list in file order.
 * GetData looks a prize up by id, and CalcReward walks the list. Reload just parses again with new
 * bytes.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using Qarth;
    using System.Collections.Generic;

    /// <summary>
    /// Lucky wheel prizes keyed by id (1001..1006).
    /// </summary>
    public static class TDLuckyWheelTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "LuckyWheel");
        private static Dictionary<int, TDLuckyWheel> m_DataCache = new Dictionary<int, TDLuckyWheel>();
        private static List<TDLuckyWheel> m_DataList = new List<TDLuckyWheel>();

        #region Internal

        static void CompleteRowAdd(TDLuckyWheel tdData)
        {
        }

        /// <summary>
        /// The prize a roll of 0..99 wins: the rows share the 100 by their weights, in file order.
        /// </summary>
        public static int CalcReward(int roll)
        {
            // This is a running sum of weights. With weights 50, 30 and 20, rolls 0..49 win the
            // first row, 50..79 the second and 80..99 the third.
            int total = 0;
            for (int i = 0; i < m_DataList.Count; i++)
            {
                total += m_DataList[i].weight;
                if (roll < total)
                {
                    return m_DataList[i].id;
                }
            }
            // If the weights add up to no more than the roll, the last row wins. The list must
            // hold at least one row.
            return m_DataList[m_DataList.Count - 1].id;
        }

        #endregion


        #region General

        public static TDTableMetaData metaData { get { return m_MetaData; } }

        /// <summary>
        /// Replaces all cached rows.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            // Clearing first means rows from an earlier parse never mix with the new ones.
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int count = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDLuckyWheel.GetFieldHeadIndex());
            for (int i = 0; i < count; i++)
            {
                TDLuckyWheel memberInstance = new TDLuckyWheel();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDLuckyWheel"));
        }

        /// <summary>
        /// The first row for a given key wins.
        /// </summary>
        static void OnAddRow(TDLuckyWheel memberInstance)
        {
            int key = memberInstance.id;
            // A repeated id is logged and skipped, so it never gets its own slice of the wheel in
            // CalcReward.
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDLuckyWheelTable Id already exists {0}", key));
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

        public static List<TDLuckyWheel> dataList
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
        public static TDLuckyWheel GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            // A missing id gives null after a warning, so callers must check the result.
            Log.w(string.Format("Can't find key {0} in TDLuckyWheel", key));
            return null;
        }

        #endregion
    }
}
