using System;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Shows the game's effects: coin pop-ups, effects that stay in a panel for a time, and reward
    /// trails that fly to the coin counter. Effects with no art of their own are plain objects
    /// named after the effect.
    /// </summary>
    public class EffectMgr : TMonoSingleton<EffectMgr>
    {
        private const float TRAIL_TIME = 0.5f;

        /// <summary>
        /// Where reward trails end: the coin counter at the top of the screen.
        /// </summary>
        public Vector3 moneyPos = new Vector3(0f, 900f, 0f);

        /// <summary>
        /// A new coin pop-up (CoinReward), named for a critic cut when it is one.
        /// </summary>
        public GameObject SpawnCoinReward(bool isCritic)
        {
            GameObject obj = Instantiate(Resources.Load("CoinReward")) as GameObject;
            obj.name = isCritic ? "CriticCoinReward" : "CoinReward";
            return obj;
        }

        /// <summary>
        /// Shows the effect at a position under parent for time seconds.
        /// </summary>
        public void ShowUIEffectInPanel(string effectName, Vector3 pos, float time, Transform parent, int sortingOrder = 0)
        {
            GameObject effect = new GameObject(effectName);
            effect.transform.SetParent(parent);
            effect.transform.position = pos;
            this.CallWithDelay(() => Destroy(effect), time);
        }

        /// <summary>
        /// Flies the effect from one point to another, then calls back.
        /// </summary>
        public void ShowRewardTrailEffect(string effectName, Vector3 from, Vector3 to, Action onReach)
        {
            GameObject effect = new GameObject(effectName);
            effect.transform.SetParent(transform);
            effect.transform.position = from;
            this.CallWithDelay(() =>
            {
                effect.transform.position = to;
                Destroy(effect);
                onReach();
            }, TRAIL_TIME);
        }
    }
}
