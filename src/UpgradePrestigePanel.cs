/*
 * On open, the panel fills its texts from the prestige table for the level after the current one
 * and sets the upgrade button's state. The button handlers, added once in OnUIInit, change
 * PlayerInfoData and hide the panel, and the finished hide closes it.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Shows the next prestige level's coin factor and cost. When the coins cover the cost, the
    /// upgrade button spends it and raises the prestige, which resets the skills and kits
    /// (PlayerInfoData).
    /// </summary>
    public class UpgradePrestigePanel : AbstractAnimPanel
    {
        [SerializeField]
        private Text m_LevelText;
        [SerializeField]
        private Text m_FactorText;
        [SerializeField]
        private Text m_CostText;
        [SerializeField]
        private Button m_UpgradeBtn;
        [SerializeField]
        private Button m_CloseBtn;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_UpgradeBtn.onClick.AddListener(() =>
            {
                PlayerInfoData playerInfoData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
                // The cost is read again at click time, before OnUpgradePrestigeLevel raises the
                // level. In the other order it would charge the price of the level after next. For
                // example, at level 3 a click charges GetUpgradeCost(4).
                playerInfoData.AddCoinNum(-TDPrestigeConfigTable.GetUpgradeCost(playerInfoData.GetPrestigeLevel() + 1));
                playerInfoData.OnUpgradePrestigeLevel(1);
                HideSelfWithAnim();
            });
            m_CloseBtn.onClick.AddListener(() =>
            {
                HideSelfWithAnim();
            });
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            PlayerInfoData playerInfoData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
            int nextLevel = playerInfoData.GetPrestigeLevel() + 1;
            double cost = TDPrestigeConfigTable.GetUpgradeCost(nextLevel);
            m_LevelText.text = nextLevel.ToString();
            m_FactorText.text = "x" + TDPrestigeConfigTable.GetFactor(nextLevel);
            m_CostText.text = StringHelper.MinifyFormat(cost);
            // Set only on open, so coins gained or spent while the panel is up do not change
            // whether the button can be pressed.
            m_UpgradeBtn.interactable = playerInfoData.GetCoinNum() >= cost;
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
