/*
 * Numbers the game's panels from 1 to 22 without gaps.
 */
namespace SydaTia.Game
{
    /// <summary>
    /// The game's panels; each opens the view Resources/UI/<member name>.json.
    /// </summary>
    public enum UIID
    {
        /// <summary>
        /// Numbering starts at 1, so default(UIID), which is 0, names no panel. Because a member's
        /// name picks its view file, renaming a member needs the file renamed too.
        /// </summary>
        GamingPanel = 1,
        GameInfoPanel = 2,
        MotivationPanel = 3,
        UpgradePanel = 4,
        CrewPanel = 5,
        SkillInfoPanel = 6,
        EquipPanel = 7,
        EquipBoxPanel = 8,
        CompassPanel = 9,
        ArchivePanel = 10,
        BonusPanel = 11,
        WheelPanel = 12,
        SignPanel = 13,
        GetItemPanel = 14,
        AdConfirmPanel = 15,
        NewGamePanel = 16,
        SettingPanel = 17,
        RatePanel = 18,
        OfflinePanel = 19,
        LoadingPanel = 20,
        TempGuidePanel = 21,
        GuideWordsPanel = 22,
    }
}
