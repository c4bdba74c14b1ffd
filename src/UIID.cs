namespace SydaTia.Game
{
    /// <summary>
    /// Panel ids for UIMgr. UIDataModule says which view each one opens; the names double as
    /// panel names and analytics page names.
    /// </summary>
    public enum UIID
    {
        MainGamePanel,
        OfflinePanel,
        PopSkillPanel,
        ToastPanel,
        TipsPanel,
        ConfirmPanel,
        EffectActivePanel,
        UpgradePrestigePanel,
        ShopPanel,
        AchievementPanelMod,
        NineBoxPanel,
        BoxRewardMoneyPanel,
        BoxRewardMoneyPanelNew,
        BoxTryNewPanel,
        BoxTryNewPanelNew,
        BoxWheelPanel,
        BoxWheelPanelNew,
        WheelPanelNew,
        BigBoxPanel,
        UIClipPanel,
        ActivityTipPanel,
        ActivityEndPanel,
        TryNewFinishPanel,
        TryNewFinishPanelNew,
        SettingPanel,
        NewRankPanel,
        BattlePanel,
        FadePanel,
        LogoPanel,
    }
}
