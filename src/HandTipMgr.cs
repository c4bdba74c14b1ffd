using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The hand that points at the prestige button: it appears a few seconds after the prestige
    /// becomes affordable, and once the player has opened the prestige panel it no longer shows.
    /// </summary>
    public class HandTipMgr : TSingleton<HandTipMgr>
    {
        private const float WAIT_TIME = 3f;

        private bool m_DontShow;
        private bool m_IsWaiting;
        private GameObject m_Hand;

        public void WaitToStartPrestigeBtnTip(RectTransform target)
        {
            if (m_DontShow || m_IsWaiting || m_Hand != null)
            {
                return;
            }
            m_IsWaiting = true;
            TMonoSingleton<GameplayMgr>.S.GetComponent<MonoBehaviour>().CallWithDelay(() =>
            {
                m_IsWaiting = false;
                if (!m_DontShow && target != null)
                {
                    m_Hand = new GameObject("HandTip");
                    m_Hand.transform.SetParent(target);
                    m_Hand.AddComponent<UnityEngine.UI.Image>().sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("hand_tip");
                }
            }, WAIT_TIME);
        }

        public void DontShowPrestigeBtnTip()
        {
            m_DontShow = true;
            if (m_Hand != null)
            {
                Object.Destroy(m_Hand);
            }
        }
    }
}
