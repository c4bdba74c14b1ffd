/*
 * Binds garage kit 3 to its own config table's row and upgrade-cost lookups.
 */
namespace SydaTia.Game
{
    /// <summary>
    /// Badge 3: garage kit 3.
    /// </summary>
    public class MainGameButtonBadgeData3 : MainGameButtonBadgeData
    {
        public MainGameButtonBadgeData3() : base(SkillType.GarageKit3, TDGarageKit3ConfigTable.GetData, TDGarageKit3ConfigTable.GetUpgradeCost)
        {
        }
    }
}
