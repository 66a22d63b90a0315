/*
 * Gathers the metaData of each table for loading at start, where each metaData pairs that table's
 * Parse method with its name.
 */
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Every table the game loads at start (GameplayMgr hands them to TableLoader.LoadAll).
    /// </summary>
    public static class TDTableConfig
    {
        public static TDTableMetaData[] allTables
        {
            get
            {
                // A new array is built on every read, so changing the returned array affects
                // nothing else.
                return new TDTableMetaData[]
                {
                    TDLanguageTable.metaData,
                    TDConstTable.metaData,
                    TDPurchaseTable.metaData,
                    TDEffectTable.metaData,
                    TDCarrierTable.metaData,
                    TDCarrierSkillTable.metaData,
                    TDCrewTable.metaData,
                    TDFishTable.metaData,
                    TDMapTable.metaData,
                    TDSpinTable.metaData,
                    TDSignTable.metaData,
                    TDEquipBoxTable.metaData,
                    TDEquipmentTable.metaData,
                    TDQuestTable.metaData,
                    TDUpgradeKeyTable.metaData,
                };
            }
        }
    }
}
