using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// The box that flies across the main screen. Tapped, it opens BigBoxPanel; either way it
    /// goes, and then sends OnFlyBoxDestroyed so its timer starts again.
    /// </summary>
    public class FlyableBox : MonoBehaviour
    {
        public enum FlyBoxType
        {
            LeftToRight,
            RightToLeft,
        }

        public const float FLY_TIME = 8f;

        [SerializeField]
        private Button m_BoxBtn;

        /// <summary>
        /// Flies one screen width to the right or to the left of where it was put.
        /// </summary>
        public void Fly(string item, FlyBoxType type)
        {
            float distance = type == FlyBoxType.LeftToRight ? Screen.width : -Screen.width;
            transform.DOMoveX(distance, FLY_TIME).SetRelative().OnComplete(() => Destroy(gameObject));
            m_BoxBtn.onClick.AddListener(() =>
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BigBoxPanel);
                Destroy(gameObject);
            });
        }

        private void OnDestroy()
        {
            if (!MonoSingleton.isApplicationQuit)
            {
                EventSystem.S.Send(EventID.OnFlyBoxDestroyed);
            }
        }
    }
}
