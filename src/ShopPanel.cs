using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// The shop: a food tab and a knife tab, each with its random-choice entry.
    /// </summary>
    public class ShopPanel : AbstractAnimPanel
    {
        [SerializeField]
        private ShopTabBase m_FoodTab;
        [SerializeField]
        private ShopTabBase m_KnifeTab;
        [SerializeField]
        private Button m_CloseBtn;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_FoodTab.Init();
            m_KnifeTab.Init();
            m_CloseBtn.onClick.AddListener(() =>
            {
                HideSelfWithAnim();
            });
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
