using Qarth;
using UnityEngine;
using _AssetsSource.Scripts;

namespace SydaTia.Game
{
    /// <summary>
    /// Runs the knife. While the world's auto-cut time lasts, it cuts the current food once per
    /// fall time (TDKnifeSpeedTable), each cut as wide as TDFoodSizeTable gives and worth the
    /// food value times the prestige factor (more with the value boost, and on a critic hit).
    /// When the food is cut through, the world brings the next one.
    /// </summary>
    public class KnifeController
    {
        /// <summary>
        /// How far the knife cuts into a food before it is through, in world units.
        /// </summary>
        public const float FOOD_LENGTH = 2f;
        public const float SPEED_BOOST_FACTOR = 2f;
        public const float VALUE_BOOST_FACTOR = 2f;
        public const float CRITIC_BOOST_FACTOR = 2f;
        /// <summary>
        /// How long a new food takes to slide into place (WorldController's move time); the knife
        /// waits for it.
        /// </summary>
        public const float SLIDE_TIME = 1.5f;

        private readonly KnifeView m_View;
        private GameObject m_Model;
        private float m_InitPosZ;
        private float m_CutTimer;
        private float m_CutDepth;
        private bool m_IsCutting;
        private GameObject m_CutObj;
        private float m_SlideTime;

        public KnifeController(KnifeView view)
        {
            m_View = view;
            EventSystem.S.Register(EventID.OnTrialStart, HandleEvent);
        }

        public void Init()
        {
            m_InitPosZ = m_View.transform.position.z;
        }

        public KnifeView GetView()
        {
            return m_View;
        }

        public float GetKnifePosZ()
        {
            return m_View.transform.position.z;
        }

        public bool IsCutting()
        {
            return m_IsCutting;
        }

        public void ChangeModel(GameObject model)
        {
            if (m_Model != null)
            {
                Object.Destroy(m_Model);
            }
            m_Model = model;
            model.transform.SetParent(m_View.transform);
            model.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// A tap: a knife at rest strikes at once; a cutting knife keeps its pace.
        /// </summary>
        public void StartBoostMove()
        {
            if (!m_IsCutting)
            {
                m_CutTimer = float.MaxValue;
            }
        }

        /// <summary>
        /// The event's board and food replace the current ones, so the knife starts a new food.
        /// </summary>
        public void OnEnterSpecialEvent()
        {
            m_CutDepth = 0f;
            m_CutTimer = 0f;
        }

        public void Update()
        {
            WorldController world = TSingleton<WorldController>.S;
            if (world.CurCutObj != m_CutObj)
            {
                m_CutObj = world.CurCutObj;
                m_CutDepth = 0f;
                m_SlideTime = SLIDE_TIME;
            }
            m_SlideTime -= Time.deltaTime;
            m_IsCutting = world.GetKnifeAutoCutTime() > 0 && m_CutObj != null && world.GetCutFoodType() == FoodType.Food && m_SlideTime <= 0f;
            if (!m_IsCutting)
            {
                m_CutTimer = 0f;
                return;
            }
            m_CutTimer += Time.deltaTime;
            if (m_CutTimer >= GetFallTime())
            {
                m_CutTimer = 0f;
                Cut();
            }
        }

        /// <summary>
        /// The knife follows the cut along the food.
        /// </summary>
        public void FixedUpdate()
        {
            Vector3 pos = m_View.transform.position;
            pos.z = m_InitPosZ + m_CutDepth;
            m_View.transform.position = pos;
        }

        /// <summary>
        /// Seconds per cut: the knife-speed level's fall time, shorter with the knife-speed buff
        /// and the speed boost.
        /// </summary>
        public static float GetFallTime()
        {
            float fallTime = TDKnifeSpeedTable.GetFallTime(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel);
            if (TSingleton<DailyBuffMgr>.S.IsBuffActive(BuffEnum.KnifeSpeedBuff))
            {
                fallTime *= 1 - TSingleton<DailyBuffMgr>.S.GetBuffValue;
            }
            if (TSingleton<BoostSpeedMgr>.S.IsBoosting())
            {
                fallTime /= SPEED_BOOST_FACTOR;
            }
            return fallTime;
        }

        /// <summary>
        /// The coins one cut earns, and whether it is a critic hit (rolled on the knife-critic
        /// chance, doubled by the critic boost).
        /// </summary>
        public static double GetCutCoins(out bool isCritic)
        {
            PlayerInfoData data = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
            double coins = TDFoodValueTable.GetCutValue(data.GetFoodValueLevel()) * TDPrestigeConfigTable.GetFactor(data.GetPrestigeLevel());
            if (TSingleton<BoostValueMgr>.S.IsBoosting())
            {
                coins *= VALUE_BOOST_FACTOR;
            }
            float chance = TDKnifeCriticTable.GetCriticRate(data.GetKnifeCriticLevel());
            if (TSingleton<BoostCriticMgr>.S.IsBoosting())
            {
                chance *= CRITIC_BOOST_FACTOR;
            }
            isCritic = Random.Range(0f, 1f) < chance;
            if (isCritic)
            {
                coins *= 1 + TDCriticValueTable.GetCriticValue(data.criticValueLevel);
            }
            return coins;
        }

        /// <summary>
        /// A knife on trial takes the place of the knife in use until the trial ends.
        /// </summary>
        private void HandleEvent(int key, params object[] param)
        {
            if ((ShopItemType)param[0] == ShopItemType.Knife)
            {
                ChangeModel(Object.Instantiate(Resources.Load(TDShopConfigTable.GetPrefabName((int)param[1]))) as GameObject);
            }
        }

        private void Cut()
        {
            PlayerInfoData data = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
            bool isCritic;
            double coins = GetCutCoins(out isCritic);
            data.AddCoinNum(coins);
            EventSystem.S.Send(EventID.OnCutObj, coins, isCritic);

            GameObject slice = new GameObject("Slice");
            slice.transform.position = m_View.transform.position;
            TSingleton<WorldController>.S.AddSpawnedObj(slice);

            m_CutDepth += TDFoodSizeTable.GetCutWidth(data.GetCutWidthLevel());
            if (m_CutDepth >= FOOD_LENGTH)
            {
                TSingleton<GameDataMgr>.S.GetStaticsData().AddFoodCutCount();
                TSingleton<AchievementMgr>.S.OnCutFood();
                EventSystem.S.Send(EventID.OnScoreIs50);
                TSingleton<WorldController>.S.ClearAllSpawnedObj();
            }
        }
    }
}
