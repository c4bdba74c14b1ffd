using System;

namespace SydaTia.Game
{
    /// <summary>
    /// What ConfirmPanel shows: an icon, a title and a text, and what runs when it is confirmed.
    /// </summary>
    public class ConfirmPanelData
    {
        public string bgName;
        public string iconName;
        public string title;
        public string content;
        public string btnText;
        public Action onConfirm;
        public Action onCancel;

        public ConfirmPanelData(string bgName, string iconName, string title, string content, string btnText, Action onConfirm = null, Action onCancel = null)
        {
            this.bgName = bgName;
            this.iconName = iconName;
            this.title = title;
            this.content = content;
            this.btnText = btnText;
            this.onConfirm = onConfirm;
            this.onCancel = onCancel;
        }
    }
}
