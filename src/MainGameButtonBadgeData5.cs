/*
 * Binds garage kit 5 to its own config table's row and upgrade-cost lookups.
 */
namespace SydaTia.Game
{
    /// <summary>
    /// Badge 5: garage kit 5.
    /// </summary>
    public class MainGameButtonBadgeData5 : MainGameButtonBadgeData
    {
        public MainGameButtonBadgeData5() : base(SkillType.GarageKit5, TDGarageKit5ConfigTable.GetData, TDGarageKit5ConfigTable.GetUpgradeCost)
        {
        }
    }
}
