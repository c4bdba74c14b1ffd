using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Shows the message it is opened with (args[0]) for a moment, then goes. ToastPanel and
    /// TipsPanel both open it.
    /// </summary>
    public class ToastPanel : AbstractAnimPanel
    {
        public const float SHOW_TIME = 1.5f;

        [SerializeField]
        private Text m_MessageText;

        private int m_OpenCount;

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            m_MessageText.text = (string)args[0];
            // A message shown again while still up gets its full time again.
            int openCount = ++m_OpenCount;
            this.CallWithDelay(() =>
            {
                if (openCount == m_OpenCount)
                {
                    HideSelfWithAnim();
                }
            }, SHOW_TIME);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
