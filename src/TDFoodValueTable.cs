/*
 * Static front for the food value upgrade table. Every call passes to one shared TDLevelTable
 * named "FoodValue" with a max level of 2500. Single-level costs include the daily discount, and
 * multi-level sums stop at level 2500.
 */
namespace SydaTia.Game
{
    using Qarth;

    /// <summary>
    /// Food value levels 1..2500; Value is the coins one cut earns.
    /// </summary>
    public static class TDFoodValueTable
    {
        private static TDLevelTable m_Table = new TDLevelTable("FoodValue", 2500);

        public static TDTableMetaData metaData { get { return m_Table.metaData; } }

        public static TDFoodValueA GetData(int level)
        {
            return m_Table.GetData(level);
        }

        public static double GetUpgradeCost(int level)
        {
            return m_Table.GetUpgradeCost(level);
        }

        public static double GetUpgradeLevelsCost(int fromLevel, int toLevel)
        {
            return m_Table.GetUpgradeLevelsCost(fromLevel, toLevel);
        }

        /// <summary>
        /// Parses the row's Value text as a double; the level must be a row of the table.
        /// </summary>
        public static double GetCutValue(int level)
        {
            return m_Table.GetValue(level);
        }
    }
}
