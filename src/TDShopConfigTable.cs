/*
 * Loads the shop table from binary table data and answers lookups by id. Parse hands each row to
 * OnAddRow, which fills a dictionary keyed by id and a list kept in row order. metaData is built
 * with Parse and the name "ShopConfig". GetData and the name getters read only the dictionary, so
 * they find nothing until Parse has run.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using Qarth;
    using System.Collections.Generic;

    /// <summary>
    /// Shop items keyed by id.
    /// </summary>
    public static class TDShopConfigTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "ShopConfig");
        private static Dictionary<int, TDShopConfig> m_DataCache = new Dictionary<int, TDShopConfig>();
        private static List<TDShopConfig> m_DataList = new List<TDShopConfig>();

        #region Internal

        static void CompleteRowAdd(TDShopConfig tdData)
        {
        }

        public static bool IsIdValid(int id)
        {
            return m_DataCache.ContainsKey(id);
        }

        /// <summary>
        /// Needs a valid id. GetData returns null for an unknown id, so reading .icon then throws a
        /// NullReferenceException; GetItemName and GetPrefabName work the same way, and IsIdValid
        /// can test an id first.
        /// </summary>
        public static string GetIconName(int id)
        {
            return GetData(id).icon;
        }

        public static string GetItemName(int id)
        {
            return GetData(id).name;
        }

        public static string GetPrefabName(int id)
        {
            return GetData(id).prefab;
        }

        #endregion


        #region General

        public static TDTableMetaData metaData { get { return m_MetaData; } }

        /// <summary>
        /// Replaces all cached rows.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            // Both collections are cleared first, so Reload replaces the table instead of adding
            // to it. TDShopConfig objects handed out earlier keep their values but are no longer
            // in the table.
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int count = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDShopConfig.GetFieldHeadIndex());
            for (int i = 0; i < count; i++)
            {
                TDShopConfig memberInstance = new TDShopConfig();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDShopConfig"));
        }

        /// <summary>
        /// The first row for a given key wins.
        /// </summary>
        static void OnAddRow(TDShopConfig memberInstance)
        {
            int key = memberInstance.id;
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDShopConfigTable Id already exists {0}", key));
                return;
            }
            // The list gets a row only when the dictionary does, so dataList never holds a
            // duplicate id and its length equals count; for example, ids 5, 7, 5 give a count of
            // 2.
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

        public static List<TDShopConfig> dataList
        {
            get
            {
                // This is the live list, not a copy, so a caller that changes it changes dataList
                // but not the dictionary that GetData reads.
                return m_DataList;
            }
        }

        /// <summary>
        /// Get the specified key.
        /// </summary>
        /// <param name="key">Key.</param>
        public static TDShopConfig GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDShopConfig", key));
            return null;
        }

        #endregion
    }
}
