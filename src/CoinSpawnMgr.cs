using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The shower of coins (and diamonds) when a box reward is paid out, on top of the screen for
    /// as long as the payout takes.
    /// </summary>
    public class CoinSpawnMgr : TMonoSingleton<CoinSpawnMgr>
    {
        private const float SPAWN_TIME = 2f;

        /// <summary>
        /// rate sets how many coins fall.
        /// </summary>
        public void StartSpawnCoins(int rate)
        {
            Spawn("Coins x" + rate);
        }

        public void StartSpawnCoinsAndDiamonds()
        {
            Spawn("CoinsAndDiamonds");
        }

        private void Spawn(string effectName)
        {
            TMonoSingleton<EffectMgr>.S.ShowUIEffectInPanel(effectName, Vector3.zero, SPAWN_TIME, transform);
        }
    }
}
