/*
 * Binds garage kit 1 to its own config table's row and upgrade-cost lookups.
 */
namespace SydaTia.Game
{
    /// <summary>
    /// Badge 1: garage kit 1.
    /// </summary>
    public class MainGameButtonBadgeData1 : MainGameButtonBadgeData
    {
        public MainGameButtonBadgeData1() : base(SkillType.GarageKit1, TDGarageKit1ConfigTable.GetData, TDGarageKit1ConfigTable.GetUpgradeCost)
        {
        }
    }
}
