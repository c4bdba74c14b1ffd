/*
 * Static front for the knife critic upgrade table, kept in one shared TDLevelTable named
 * "KnifeCritic" and capped at level 1500. Costs come through that table with the daily discount
 * applied.
 */
namespace SydaTia.Game
{
    using Qarth;

    /// <summary>
    /// Knife critic levels 1..1500; Value is the chance of a critic cut, in percent.
    /// </summary>
    public static class TDKnifeCriticTable
    {
        private static TDLevelTable m_Table = new TDLevelTable("KnifeCritic", 1500);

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
        /// Turns the percent into a fraction, so a Value of 25 gives 0.25. The cast to float comes
        /// before the division, so it divides as a float.
        /// </summary>
        public static float GetCriticRate(int level)
        {
            return (float)m_Table.GetValue(level) / 100;
        }
    }
}
