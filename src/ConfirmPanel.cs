/*
 * Wires the confirm button once at UI init, fills the icon, texts and button label from the data
 * on each open, and closes itself when its hide animation ends.
 */
using System;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Shows a ConfirmPanelData (args[0]): icon, title and text. Confirming closes it and runs its
    /// callback. ConfirmPanel and EffectActivePanel both open it.
    /// </summary>
    public class ConfirmPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Image m_IconImg;
        [SerializeField]
        private Text m_TitleText;
        [SerializeField]
        private Text m_ContentText;
        [SerializeField]
        private Button m_ConfirmBtn;

        private ConfirmPanelData m_Data;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_ConfirmBtn.onClick.AddListener(() =>
            {
                // The callback is taken and cleared before hiding, so a second press during the
                // hide animation finds null and does not run it again.
                Action onConfirm = m_Data.onConfirm;
                m_Data.onConfirm = null;
                HideSelfWithAnim();
                if (onConfirm != null)
                {
                    onConfirm();
                }
            });
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // args[0] must be a ConfirmPanelData, since anything else fails the cast.
            m_Data = (ConfirmPanelData)args[0];
            m_IconImg.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_Data.iconName);
            m_TitleText.text = m_Data.title;
            m_ContentText.text = m_Data.content;
            // An empty or null btnText falls back to the localized common_confirm text.
            m_ConfirmBtn.GetComponentInChildren<Text>().text = string.IsNullOrEmpty(m_Data.btnText) ? TDLanguageTable.Get("common_confirm") : m_Data.btnText;
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
