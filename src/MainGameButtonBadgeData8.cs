/*
 * Binds garage kit 8 to its own config table's row and upgrade-cost lookups.
 */
namespace SydaTia.Game
{
    /// <summary>
    /// Badge 8: garage kit 8.
    /// </summary>
    public class MainGameButtonBadgeData8 : MainGameButtonBadgeData
    {
        public MainGameButtonBadgeData8() : base(SkillType.GarageKit8, TDGarageKit8ConfigTable.GetData, TDGarageKit8ConfigTable.GetUpgradeCost)
        {
        }
    }
}
