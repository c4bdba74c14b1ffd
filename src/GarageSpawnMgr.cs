using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Puts the garage kits in the world beside the board, one after another: Index is the last
    /// kit put there.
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
            PlayerInfoData data = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
            for (int kit = 1; kit <= KIT_COUNT && data.GetSkillLevel(SkillType.GarageKit1 + kit - 1) > 0; kit++)
            {
                SpawnGarageKit(kit);
            }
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
