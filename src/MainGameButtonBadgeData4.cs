/*
 * Binds garage kit 4 to its own config table's row and upgrade-cost lookups.
 */
namespace SydaTia.Game
{
    /// <summary>
    /// Badge 4: garage kit 4.
    /// </summary>
    public class MainGameButtonBadgeData4 : MainGameButtonBadgeData
    {
        public MainGameButtonBadgeData4() : base(SkillType.GarageKit4, TDGarageKit4ConfigTable.GetData, TDGarageKit4ConfigTable.GetUpgradeCost)
        {
        }
    }
}
