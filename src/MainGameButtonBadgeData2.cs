/*
 * Binds garage kit 2 to its own config table's row and upgrade-cost lookups.
 */
namespace SydaTia.Game
{
    /// <summary>
    /// Badge 2: garage kit 2.
    /// </summary>
    public class MainGameButtonBadgeData2 : MainGameButtonBadgeData
    {
        public MainGameButtonBadgeData2() : base(SkillType.GarageKit2, TDGarageKit2ConfigTable.GetData, TDGarageKit2ConfigTable.GetUpgradeCost)
        {
        }
    }
}
