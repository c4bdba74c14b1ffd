/*
 * Loads the "activity_open_absolute" table into a static dictionary keyed by activityId and a list
 * in file order. Parse clears both, reads every row through TDActivityOpenAbsolute.ReadRow, and
 * adds it unless its id has already been seen. Reload is only another name for Parse. GetData
 * returns null for an unknown id.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using Qarth;
    using System.Collections.Generic;

    public static class TDActivityOpenAbsoluteTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "activity_open_absolute");
        private static Dictionary<int, TDActivityOpenAbsolute> m_DataCache = new Dictionary<int, TDActivityOpenAbsolute>();
        private static List<TDActivityOpenAbsolute> m_DataList = new List<TDActivityOpenAbsolute>();

        #region Internal

        static void CompleteRowAdd(TDActivityOpenAbsolute tdData)
        {
        }

        #endregion


        #region General

        public static TDTableMetaData metaData { get { return m_MetaData; } }

        public static void Parse(byte[] fileData)
        {
            // Clearing first makes a reload replace the table instead of adding to it.
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int count = dataR.GetRowCount();
            // Resolves each column of the file to the id that
            // TDActivityOpenAbsolute.GetFieldHeadIndex assigns to its header.
            int[] filedIndex = dataR.GetFieldIndex(TDActivityOpenAbsolute.GetFieldHeadIndex());
            for (int i = 0; i < count; i++)
            {
                TDActivityOpenAbsolute memberInstance = new TDActivityOpenAbsolute();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                // Reset still runs for a row that OnAddRow rejected as a duplicate.
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDActivityOpenAbsolute"));
        }

        static void OnAddRow(TDActivityOpenAbsolute memberInstance)
        {
            int key = memberInstance.activityId;
            // The first row with a given activityId wins; a repeat is logged as an error and kept
            // out of both collections.
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDActivityOpenAbsoluteTable Id already exists {0}", key));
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

        public static List<TDActivityOpenAbsolute> dataList
        {
            get
            {
                // Returns the live list, so a caller's edits change the loaded table.
                return m_DataList;
            }
        }

        /// <summary>
        /// Get the specified key.
        /// </summary>
        /// <param name="key">Key.</param>
        public static TDActivityOpenAbsolute GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDActivityOpenAbsolute", key));
            return null;
        }

        #endregion
    }
}
