using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// What the player owns and uses from the shop. Food id 1000 and knife id 2000 stand for "a
    /// random one of those unlocked".
    /// </summary>
    public class ShopData : DataDirtyHandler
    {
        private const int RANDOM_FOOD_ID = 1000;
        private const int RANDOM_KNIFE_ID = 2000;

        public int curSelectedFoodId;
        public int curSelectedKnifeId;
        public int curSelectedBoardId;
        public bool selectRandomFood;
        public bool selectRandomKnife;
        public List<int> unlockedFoodIds = new List<int>();
        public List<int> unlockedKnifeIds = new List<int>();
        public List<int> unlockedBoardIds = new List<int>();

        /// <summary>
        /// A new save owns and uses the first food, knife and board of the shop table.
        /// </summary>
        public void SetDefaultValue()
        {
            curSelectedFoodId = GetIds("Food", null, false)[0];
            curSelectedKnifeId = GetIds("Knife", null, false)[0];
            curSelectedBoardId = GetIds("Table", null, false)[0];
            unlockedFoodIds.Add(curSelectedFoodId);
            unlockedKnifeIds.Add(curSelectedKnifeId);
            unlockedBoardIds.Add(curSelectedBoardId);
            SetDataDirty();
        }

        public int GetRandomUnlockedFoodId()
        {
            return unlockedFoodIds[UnityEngine.Random.Range(0, unlockedFoodIds.Count)];
        }

        public int GetRandomUnlockedKnifeId()
        {
            return unlockedKnifeIds[UnityEngine.Random.Range(0, unlockedKnifeIds.Count)];
        }

        public bool HaveLockedFood()
        {
            return GetIds("Food", unlockedFoodIds, true).Count > 0;
        }

        public bool HaveLockedKnife()
        {
            return GetIds("Knife", unlockedKnifeIds, true).Count > 0;
        }

        public int GetRandomLockedFoodId()
        {
            List<int> ids = GetIds("Food", unlockedFoodIds, true);
            return ids[UnityEngine.Random.Range(0, ids.Count)];
        }

        public int GetRandomLockedKnifeId()
        {
            List<int> ids = GetIds("Knife", unlockedKnifeIds, true);
            return ids[UnityEngine.Random.Range(0, ids.Count)];
        }

        public void OnFoodBought(int id, bool select)
        {
            if (!unlockedFoodIds.Contains(id))
            {
                unlockedFoodIds.Add(id);
                TSingleton<AchievementMgr>.S.OnUnlockFood(id);
            }
            SetDataDirty();
            if (select)
            {
                OnFoodSelected(id);
            }
        }

        public void OnKnifeBought(int id, bool select)
        {
            if (!unlockedKnifeIds.Contains(id))
            {
                unlockedKnifeIds.Add(id);
                TSingleton<AchievementMgr>.S.OnUnlockKnife(id);
            }
            SetDataDirty();
            if (select)
            {
                OnKnifeSelected(id);
            }
        }

        public void OnBoardBought(int id)
        {
            if (!unlockedBoardIds.Contains(id))
            {
                unlockedBoardIds.Add(id);
            }
            SetDataDirty();
        }

        /// <summary>
        /// The next food the world brings is the chosen one, or a random unlocked one for id 1000.
        /// </summary>
        public void OnFoodSelected(int id)
        {
            curSelectedFoodId = id;
            selectRandomFood = id == RANDOM_FOOD_ID;
            SetDataDirty();
            EventSystem.S.Send(EventID.OnChangeFood, ShopItemType.Food, selectRandomFood ? GetRandomUnlockedFoodId() : id);
        }

        /// <summary>
        /// The knife changes at once: to the chosen one, or a random unlocked one for id 2000.
        /// </summary>
        public void OnKnifeSelected(int id)
        {
            curSelectedKnifeId = id;
            selectRandomKnife = id == RANDOM_KNIFE_ID;
            SetDataDirty();
            EventSystem.S.Send(EventID.OnChangeFood, ShopItemType.Knife, selectRandomKnife ? GetRandomUnlockedKnifeId() : id);
        }

        /// <summary>
        /// The ids of the shop items of a type, in table order; with onlyLocked, those not in
        /// owned.
        /// </summary>
        private static List<int> GetIds(string type, List<int> owned, bool onlyLocked)
        {
            List<int> ids = new List<int>();
            foreach (TDShopConfig item in TDShopConfigTable.dataList)
            {
                if (item.type == type && !(onlyLocked && owned.Contains(item.id)))
                {
                    ids.Add(item.id);
                }
            }
            return ids;
        }
    }
}
