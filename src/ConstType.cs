namespace SydaTia.Game
{
    /// <summary>
    /// Keys of the Const table (TDConstTable looks rows up by the member's name).
    /// </summary>
    public enum ConstType
    {
        COIN_BOX_SPAWNTIME = 1,
        GEM_BOX_SPAWNTIME = 2,
        EQUIP_BOX_SPAWNTIME = 3,
        MAX_BOX_NUM = 4,
        MAX_EQUIP_NUM = 5,
        CREW_UNLOCK_BASE = 6,
        CREW_UNLOCK_ADD = 7,
        GOLDEN_FISH_ID = 8,
        SPIN_BONUS_TIME = 9,
    }
}
