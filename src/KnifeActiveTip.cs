using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// The bar on the main screen that shows how much of the knife's auto-cut time is left.
    /// </summary>
    public class KnifeActiveTip : MonoBehaviour
    {
        [SerializeField]
        private Image m_TimeBar;

        public void Init()
        {
            m_TimeBar.fillAmount = 0f;
        }

        private void Update()
        {
            m_TimeBar.fillAmount = TSingleton<WorldController>.S.GetKnifeAutoCutTimePercent();
        }
    }
}
