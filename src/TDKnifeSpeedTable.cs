/*
 * Static front for the knife speed upgrade table, one shared TDLevelTable named "KnifeSpeed" with
 * only 50 levels. GetUpgradeLevelsCost therefore stops summing at level 50 however high toLevel
 * goes.
 */
namespace SydaTia.Game
{
    using Qarth;

    /// <summary>
    /// Knife speed levels 1..50; Value is the seconds one cut takes.
    /// </summary>
    public static class TDKnifeSpeedTable
    {
        private static TDLevelTable m_Table = new TDLevelTable("KnifeSpeed", 50);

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
        /// Value is parsed as a double and narrowed to float seconds per cut.
        /// </summary>
        public static float GetFallTime(int level)
        {
            return (float)m_Table.GetValue(level);
        }
    }
}
