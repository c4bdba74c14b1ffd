/*
 * Static front for the offline time upgrade table, one shared TDLevelTable named "OfflineTime" and
 * capped at level 2000. Its costs include the daily discount.
 */
namespace SydaTia.Game
{
    using Qarth;

    /// <summary>
    /// Offline time levels 1..2000; Value is the longest time away that earns coins, in minutes.
    /// </summary>
    public static class TDOfflineTimeTable
    {
        private static TDLevelTable m_Table = new TDLevelTable("OfflineTime", 2000);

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
        /// Value is parsed as a double and narrowed to float minutes; the level must be a row of
        /// the table.
        /// </summary>
        public static float GetOfflineValue(int level)
        {
            return (float)m_Table.GetValue(level);
        }
    }
}
