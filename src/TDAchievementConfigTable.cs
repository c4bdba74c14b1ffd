/*
 * Loads the achievement table into a static cache keyed by id and a list in file order. It then
 * turns those rows into AchievementMgr.AchievementData entries with localized descriptions and a
 * random global completion figure. Parse must run, through the metadata callback or Reload, before
 * any lookup: it clears both collections, reads every row, drops rows whose id repeats, then runs
 * the per-row hooks. GetAllAchievementList walks the list in order and draws item names from the
 * shop table and text templates from the language table.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using Qarth;
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    public static class TDAchievementConfigTable
    {
        /// <summary>
        /// Pairs Parse with the table name "AchievementConfig" so the loader can pass the raw bytes
        /// to it.
        /// </summary>
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "AchievementConfig");
        /// <summary>
        /// OnAddRow fills both collections together, so they hold the same rows; the list keeps
        /// file order for iteration.
        /// </summary>
        private static Dictionary<int, TDAchievementConfig> m_DataCache = new Dictionary<int, TDAchievementConfig>();
        private static List<TDAchievementConfig> m_DataList = new List<TDAchievementConfig>();

        #region Internal

        static void CompleteRowAdd(TDAchievementConfig tdData)
        {

        }

        /// <summary>
        /// Gets the all achievement list.
        /// </summary>
        /// <returns>The all achievement list.</returns>
        public static List<AchievementMgr.AchievementData> GetAllAchievementList()
        {
            // A new list is built on every call, so callers can keep it without touching the
            // cached rows.
            List<AchievementMgr.AchievementData> _achievementDataList = new List<AchievementMgr.AchievementData>();

            for (int i = 0; i < m_DataList.Count; ++i)
            {
                AchievementMgr.AchievementData _achievementData = new AchievementMgr.AchievementData();
                _achievementData.id = m_DataList[i].id;
                // Enum.Parse throws if the sheet's type string names no AchievementType member.
                _achievementData.type = (AchievementType)Enum.Parse(typeof(AchievementType), m_DataList[i].achievementType);
                _achievementData.targetId = m_DataList[i].achievementContent;
                _achievementData.finishValue = m_DataList[i].achievementValue;

                // Needs at least two parts; a value with no comma throws IndexOutOfRangeException
                // at the second index.
                string[] _completeRate = m_DataList[i].completeRate.Split(',');
                float _minRate = float.Parse(_completeRate[0], CultureInfo.InvariantCulture);
                float _maxRate = float.Parse(_completeRate[1], CultureInfo.InvariantCulture);
                // A new value in [min, max] is drawn on every call, so repeated calls give
                // different figures. With "10,20", a draw of 14.27 becomes "14.3", with the
                // decimal mark of the current culture.
                _achievementData.globalFinish = UnityEngine.Random.Range(_minRate, _maxRate).ToString("F1");

                // "-1" marks a row with no target item; such rows take the else branch, which
                // needs no shop lookup.
                if (m_DataList[i].achievementContent != "-1")
                {
                    AchievementType _type = _achievementData.type;

                    switch (_type)
                    {
                        case AchievementType.CutFood:
                            // Here achievementContent must be an integer item id, or int.Parse
                            // throws.
                            string _foodName = TDShopConfigTable.GetItemName(int.Parse(m_DataList[i].achievementContent));
                            // The template gets the required amount as {0} and the food name as
                            // {1}.
                            _achievementData.description = string.Format(TDLanguageTable.Get(m_DataList[i].achievementType + "_Detail"), m_DataList[i].achievementValue, _foodName);
                            break;
                        case AchievementType.UnlockFood:
                        case AchievementType.UnlockKnife:
                            string _itemName = TDShopConfigTable.GetItemName(int.Parse(m_DataList[i].achievementContent));
                            _achievementData.description = string.Format(TDLanguageTable.Get(m_DataList[i].achievementType + "_Detail"), _itemName);
                            break;
                        case AchievementType.PropertyLevel:
                            // The language key includes the content, so type "PropertyLevel" with
                            // content "2" looks up "PropertyLevel2_Detail".
                            _achievementData.description = string.Format(TDLanguageTable.Get(m_DataList[i].achievementType + m_DataList[i].achievementContent + "_Detail"), m_DataList[i].achievementValue);
                            break;
                        default:
                            _achievementData.description = string.Format(TDLanguageTable.Get(m_DataList[i].achievementType + "_Detail"), m_DataList[i].achievementValue);
                            break;
                    }
                }
                else
                {
                    string _value = _achievementData.finishValue;

                    if (_achievementData.type == AchievementType.GetCoin)
                    {
                        // Coin targets are parsed as double with the invariant culture, so values
                        // beyond int range still parse, and are then shortened by
                        // StringHelper.MinifyFormat.
                        _value = StringHelper.MinifyFormat(double.Parse(_achievementData.finishValue, CultureInfo.InvariantCulture));
                    }

                    _achievementData.description = string.Format(TDLanguageTable.Get(m_DataList[i].achievementType + "_Detail"), _value);
                }

                _achievementDataList.Add(_achievementData);
            }

            return _achievementDataList;
        }

        #endregion


        #region General

        public static TDTableMetaData metaData { get { return m_MetaData; } }

        public static void Parse(byte[] fileData)
        {
            // Clearing first makes Reload replace the table rather than add to it. If a later row
            // throws, only the rows added before it remain.
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int count = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDAchievementConfig.GetFieldHeadIndex());
            for (int i = 0; i < count; i++)
            {
                TDAchievementConfig memberInstance = new TDAchievementConfig();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                // This runs after OnAddRow, even for a row that OnAddRow rejected as a duplicate.
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDAchievementConfig"));
        }

        static void OnAddRow(TDAchievementConfig memberInstance)
        {
            int key = memberInstance.id;
            // The first row with an id wins; later duplicates are logged and left out of both
            // collections.
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDAchievementConfigTable Id already exists {0}", key));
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

        public static List<TDAchievementConfig> dataList
        {
            get
            {
                // Returns the live list, so a caller's changes alter the loaded table.
                return m_DataList;
            }
        }

        /// <summary>
        /// Get the specified key.
        /// </summary>
        /// <param name="key">Key.</param>
        public static TDAchievementConfig GetData(int key)
        {
            // A missing key logs a warning and returns null, so callers must check the result
            // before use.
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDAchievementConfig", key));
            return null;
        }

        #endregion
    }
}
