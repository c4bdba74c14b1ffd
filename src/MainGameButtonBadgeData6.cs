/*
 * Binds garage kit 6 to its own config table's row and upgrade-cost lookups.
 */
namespace SydaTia.Game
{
    /// <summary>
    /// Badge 6: garage kit 6.
    /// </summary>
    public class MainGameButtonBadgeData6 : MainGameButtonBadgeData
    {
        public MainGameButtonBadgeData6() : base(SkillType.GarageKit6, TDGarageKit6ConfigTable.GetData, TDGarageKit6ConfigTable.GetUpgradeCost)
        {
        }
    }
}
