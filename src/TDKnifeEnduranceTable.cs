namespace SydaTia.Game
{
    using Qarth;

    /// <summary>
    /// Knife endurance levels 1..2000; Value is how long the knife keeps cutting after a tap, in seconds.
    /// </summary>
    public static class TDKnifeEnduranceTable
    {
        private static TDLevelTable m_Table = new TDLevelTable("KnifeEndurance", 2000);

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

        public static float GetAutoTime(int level)
        {
            return (float)m_Table.GetValue(level);
        }
    }
}
