/*
 * Collects the static metaData object of each table class into one array, which a loader can walk
 * through in order.
 */
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Every data table the game loads at start, in load order: the shop table comes before the
    /// activity rewards, which read it.
    /// </summary>
    public static class TableConfig
    {
        public static TDTableMetaData[] tables
        {
            get
            {
                // A new array is built on every read, so changing the returned array leaves the
                // list unchanged. The entries themselves are the tables' own objects; for example,
                // the shop entry is TDShopConfigTable's static m_MetaData.
                return new TDTableMetaData[]
                {
                    TDLanguageTable.metaData,
                    TDConstTable.metaData,
                    TDShopConfigTable.metaData,
                    TDActivityRewardTable.metaData,
                    TDActivityOpenAbsoluteTable.metaData,
                    TDAchievementConfigTable.metaData,
                    TDDailyBuffConfigTable.metaData,
                    TDPrestigeConfigTable.metaData,
                    TDLuckyWheelTable.metaData,
                    TDFoodValueTable.metaData,
                    TDFoodSizeTable.metaData,
                    TDCriticValueTable.metaData,
                    TDKnifeSpeedTable.metaData,
                    TDKnifeCriticTable.metaData,
                    TDKnifeEnduranceTable.metaData,
                    TDOfflineTimeTable.metaData,
                    TDGarageKit1ConfigTable.metaData,
                    TDGarageKit2ConfigTable.metaData,
                    TDGarageKit3ConfigTable.metaData,
                    TDGarageKit4ConfigTable.metaData,
                    TDGarageKit5ConfigTable.metaData,
                    TDGarageKit6ConfigTable.metaData,
                    TDGarageKit7ConfigTable.metaData,
                    TDGarageKit8ConfigTable.metaData,
                };
            }
        }
    }
}
