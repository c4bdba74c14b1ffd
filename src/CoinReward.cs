using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// A coin pop-up: "+coins" at a position, which goes after a moment.
    /// </summary>
    public class CoinReward : MonoBehaviour
    {
        private const float SHOW_TIME = 1f;

        [SerializeField]
        private Text m_CoinText;

        /// <summary>
        /// Shows at startScale, and at endScale from changeTime seconds on.
        /// </summary>
        public void ShowCoinRewardEffect(Vector3 pos, double coinNum, float startScale, bool isCritic, float changeTime, float endScale)
        {
            transform.localPosition = pos;
            transform.localScale = Vector3.one * startScale;
            m_CoinText.text = "+" + StringHelper.MinifyFormat(coinNum);
            this.CallWithDelay(() => transform.localScale = Vector3.one * endScale, changeTime);
            this.CallWithDelay(() => Destroy(gameObject), SHOW_TIME);
        }
    }
}
