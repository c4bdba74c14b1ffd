/*
 * When the module wakes, registers the resource path of the view that UIMgr uses for each panel
 * id. Several ids share one view.
 */
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Says which view each panel id opens. Ids left out (settings, rank, battle, fade, logo, the
    /// trial-finish panels) have no view in this game.
    /// </summary>
    public class UIDataModule : AbstractModule
    {
        protected override void OnComAwake()
        {
            UIMgr.SetPanelView(UIID.MainGamePanel, "UI/MainGamePanel");
            // A path need not match its id. OfflinePanel opens OfflineRewardPanel,
            // AchievementPanelMod opens AchievementPanel, and the two BoxWheel ids open the
            // WheelPanel views.
            UIMgr.SetPanelView(UIID.OfflinePanel, "UI/OfflineRewardPanel");
            UIMgr.SetPanelView(UIID.AchievementPanelMod, "UI/AchievementPanel");
            UIMgr.SetPanelView(UIID.UpgradePrestigePanel, "UI/UpgradePrestigePanel");
            UIMgr.SetPanelView(UIID.ShopPanel, "UI/ShopPanel");
            UIMgr.SetPanelView(UIID.ActivityTipPanel, "UI/ActivityTipPanel");
            UIMgr.SetPanelView(UIID.ActivityEndPanel, "UI/ActivityEndPanel");
            UIMgr.SetPanelView(UIID.PopSkillPanel, "UI/PopSkillPanel");
            UIMgr.SetPanelView(UIID.ToastPanel, "UI/ToastPanel");
            // TipsPanel uses the same view as ToastPanel.
            UIMgr.SetPanelView(UIID.TipsPanel, "UI/ToastPanel");
            UIMgr.SetPanelView(UIID.ConfirmPanel, "UI/ConfirmPanel");
            // EffectActivePanel uses the same view as ConfirmPanel.
            UIMgr.SetPanelView(UIID.EffectActivePanel, "UI/ConfirmPanel");
            UIMgr.SetPanelView(UIID.BoxRewardMoneyPanel, "UI/BoxRewardMoneyPanel");
            UIMgr.SetPanelView(UIID.BoxRewardMoneyPanelNew, "UI/BoxRewardMoneyPanelNew");
            UIMgr.SetPanelView(UIID.BoxWheelPanel, "UI/WheelPanel");
            UIMgr.SetPanelView(UIID.BoxWheelPanelNew, "UI/WheelPanelNew");
            UIMgr.SetPanelView(UIID.BoxTryNewPanel, "UI/BoxTryNewPanel");
            UIMgr.SetPanelView(UIID.BoxTryNewPanelNew, "UI/BoxTryNewPanelNew");
            UIMgr.SetPanelView(UIID.NineBoxPanel, "UI/NineBoxPanel");
            UIMgr.SetPanelView(UIID.BigBoxPanel, "UI/BigBoxPanel");
            UIMgr.SetPanelView(UIID.UIClipPanel, "UI/UIClipPanel");
        }
    }
}
