/*
 * Holds one level-keyed upgrade table in memory and answers cost and value queries on it. The
 * constructor hands Parse to a TDTableMetaData under the table's name. Parse then fills a
 * dictionary by level and a list in file order, and GetData, GetUpgradeCost, GetUpgradeLevelsCost
 * and GetValue all read from those. Cost and Value are stored as text and parsed as doubles, and
 * each single-level cost passes through the daily discount check.
 */
namespace SydaTia.Game
{
    using Qarth;
    using UnityEngine;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// One upgrade table keyed by level, read into TDFoodValueA rows (Level, Cost, Value,
    /// BigUpdate). Each TD level table (food value, knife speed, garage kits, ...) keeps one.
    /// </summary>
    public class TDLevelTable
    {
        private readonly TDTableMetaData m_MetaData;
        private readonly string m_TableName;
        /// <summary>
        /// Only caps the level range summed in GetUpgradeLevelsCost; GetData and GetValue do not
        /// check it.
        /// </summary>
        private readonly int m_MaxLevel;
        private readonly Dictionary<int, TDFoodValueA> m_DataCache = new Dictionary<int, TDFoodValueA>();
        private readonly List<TDFoodValueA> m_DataList = new List<TDFoodValueA>();

        public TDLevelTable(string tableName, int maxLevel)
        {
            m_TableName = tableName;
            m_MaxLevel = maxLevel;
            m_MetaData = new TDTableMetaData(Parse, tableName);
        }

        public TDTableMetaData metaData { get { return m_MetaData; } }

        /// <summary>
        /// Gets the upgrade cost, less the daily cost-discount buff while it is active.
        /// </summary>
        public double GetUpgradeCost(int level)
        {
            // Invariant culture makes a decimal point in the table text read the same under every
            // device locale. The level must be a row of the table.
            double _cost = double.Parse(GetData(level).cost, CultureInfo.InvariantCulture);

            if (TSingleton<DailyBuffMgr>.S.CostDiscountBuffActive())
            {
                // With a buff value of 0.2, a cost of 1000 becomes 800.
                _cost *= (1 - TSingleton<DailyBuffMgr>.S.GetBuffValue);
            }

            return _cost;
        }

        /// <summary>
        /// Cost of every level from fromLevel up to, not including, toLevel; both are capped at
        /// the table's max level.
        /// </summary>
        public double GetUpgradeLevelsCost(int fromLevel, int toLevel)
        {
            fromLevel = Mathf.Min(fromLevel, m_MaxLevel);
            toLevel = Mathf.Min(toLevel, m_MaxLevel);

            double _cost = 0;
            // For fromLevel 3 and toLevel 5 this adds the costs of levels 3 and 4. With a max of
            // 50, a range of 48 to 60 adds only levels 48 and 49. A fromLevel at or above toLevel
            // gives 0.
            for (int level = fromLevel; level < toLevel; ++level)
            {
                _cost += GetUpgradeCost(level);
            }

            return _cost;
        }

        public double GetValue(int level)
        {
            return double.Parse(GetData(level).value, CultureInfo.InvariantCulture);
        }

        public void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int count = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDFoodValueA.GetFieldHeadIndex());
            for (int i = 0; i < count; i++)
            {
                TDFoodValueA memberInstance = new TDFoodValueA();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
            }
            Log.i(string.Format("Parse Success {0}", m_TableName));
        }

        private void OnAddRow(TDFoodValueA memberInstance)
        {
            int key = memberInstance.level;
            // A repeated level is logged and dropped, so the first row for a level wins and
            // dataList holds no duplicates.
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  {0} Id already exists {1}", m_TableName, key));
                return;
            }
            m_DataCache.Add(key, memberInstance);
            m_DataList.Add(memberInstance);
        }

        public int count
        {
            get
            {
                return m_DataCache.Count;
            }
        }

        public List<TDFoodValueA> dataList
        {
            get
            {
                return m_DataList;
            }
        }

        public TDFoodValueA GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in {1}", key, m_TableName));
            return null;
        }
    }
}
