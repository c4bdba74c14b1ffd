using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Puts the garage kits in the world beside the board, one after another: Index is the last
    /// kit put there. It follows the save: a kit unlocked comes at once, and a prestige, which
    /// locks them all again, takes them away.
    /// </summary>
    public class GarageSpawnMgr : TMonoSingleton<GarageSpawnMgr>
    {
        public const int KIT_COUNT = 8;

        public int Index { get; private set; }

        /// <summary>
        /// Puts the kits the player has unlocked, in order, into the world.
        /// </summary>
        public void Init()
        {
            Index = 0;
            SpawnUnlockedKits();
            TSingleton<EventSystem>.S.Register(EventID.OnGarageKitUnlock, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnUpgradePrestigeLevel, HandleEvent);
        }

        private void SpawnUnlockedKits()
        {
            PlayerInfoData data = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
            for (int kit = Index + 1; kit <= KIT_COUNT && data.GetSkillLevel(SkillType.GarageKit1 + kit - 1) > 0; kit++)
            {
                SpawnGarageKit(kit);
            }
        }

        private void HandleEvent(int key, params object[] param)
        {
            if ((EventID)key == EventID.OnUpgradePrestigeLevel)
            {
                for (int i = transform.childCount - 1; i >= 0; i--)
                {
                    Destroy(transform.GetChild(i).gameObject);
                }
                Index = 0;
            }
            SpawnUnlockedKits();
        }

        public void SpawnGarageKit(int index)
        {
            if (index > KIT_COUNT)
            {
                Log.w("All garage kits are out already");
                return;
            }
            GameObject kit = Instantiate(Resources.Load("GarageKit")) as GameObject;
            kit.name = "GarageKit" + index;
            kit.transform.SetParent(transform);
            kit.transform.localPosition = new Vector3(3f, 0f, index * 1.5f);
            Index = index;
        }
    }
}
