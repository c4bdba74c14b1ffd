namespace SydaTia.Game
{
    using Qarth;

    /// <summary>
    /// Garage kit 1 levels 0..2500; level 0 is the locked kit, so its cost unlocks it.
    /// </summary>
    public static class TDGarageKit1ConfigTable
    {
        private static TDLevelTable m_Table = new TDLevelTable("GarageKit1Config", 2500);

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
    }
}
