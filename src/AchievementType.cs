/*
 * Kinds of achievement; each report from AchievementMgr matches entries of one kind.
 */
namespace SydaTia.Game
{
    public enum AchievementType
    {
        GetCoin,
        CutFood,
        UnlockFood,
        UnlockKnife,
        PropertyLevel,
        Click,
        UseSpeedBoost,
        UseGoldBoost,
        UseCriticBoost,
    }
}
