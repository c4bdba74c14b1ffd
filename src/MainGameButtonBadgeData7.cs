/*
 * Binds garage kit 7 to its own config table's row and upgrade-cost lookups.
 */
namespace SydaTia.Game
{
    /// <summary>
    /// Badge 7: garage kit 7.
    /// </summary>
    public class MainGameButtonBadgeData7 : MainGameButtonBadgeData
    {
        public MainGameButtonBadgeData7() : base(SkillType.GarageKit7, TDGarageKit7ConfigTable.GetData, TDGarageKit7ConfigTable.GetUpgradeCost)
        {
        }
    }
}
