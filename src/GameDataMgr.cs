/*
 * Keeps three save parts, the player info, the shop and the statistics, each as a JSON file named
 * after its type. Init loads each part, or makes a new one when its file is missing, and must run
 * before the getters, which return null until then. Save(force) writes each part that reports
 * itself changed, or all of them when forced.
 */
using System.IO;
using LitJson;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Loads the save from Application.persistentDataPath (or starts a new one) and writes each
    /// part back as JSON when it has changed, or on demand.
    /// </summary>
    public class GameDataMgr : TSingleton<GameDataMgr>
    {
        private PlayerInfoData m_PlayerInfoData;
        private ShopData m_ShopData;
        private StatisticsData m_StatisticsData;

        public void Init()
        {
            m_PlayerInfoData = Load<PlayerInfoData>();
            if (m_PlayerInfoData == null)
            {
                m_PlayerInfoData = new PlayerInfoData();
                m_PlayerInfoData.SetDefaultValue();
            }
            // Runs whether the part was loaded or just made with default values.
            m_PlayerInfoData.Init();
            m_ShopData = Load<ShopData>();
            if (m_ShopData == null)
            {
                m_ShopData = new ShopData();
                m_ShopData.SetDefaultValue();
            }
            // A missing statistics part is a plain new object, with no SetDefaultValue call.
            m_StatisticsData = Load<StatisticsData>() ?? new StatisticsData();
        }

        public PlayerInfoData GetPlayerInfoData()
        {
            return m_PlayerInfoData;
        }

        public ShopData GetShopData()
        {
            return m_ShopData;
        }

        public StatisticsData GetStaticsData()
        {
            return m_StatisticsData;
        }

        /// <summary>
        /// Writes the parts that changed, or all of them when force is set.
        /// </summary>
        public void Save(bool force)
        {
            Save(m_PlayerInfoData, force);
            Save(m_ShopData, force);
            Save(m_StatisticsData, force);
        }

        private static void Save(DataDirtyHandler data, bool force)
        {
            // TakeDataDirty is called before force is checked, so a forced save still takes the
            // dirty flag. A null part is skipped.
            if (data != null && (data.TakeDataDirty() || force))
            {
                File.WriteAllText(PathOf(data.GetType().Name), JsonMapper.ToJson(data));
            }
        }

        private static T Load<T>() where T : class
        {
            string path = PathOf(typeof(T).Name);
            return File.Exists(path) ? JsonMapper.ToObject<T>(File.ReadAllText(path)) : null;
        }

        private static string PathOf(string name)
        {
            // For ShopData the path is ShopData.json in persistentDataPath.
            return Path.Combine(Application.persistentDataPath, name + ".json");
        }
    }
}
