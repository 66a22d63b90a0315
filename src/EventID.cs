namespace SydaTia.Game
{
    /// <summary>
    /// The game's event keys for EventSystem. Values start at 1 and stay below 100000,
    /// clear of the framework's EngineEventID and SDKEventID.
    /// </summary>
    public enum EventID
    {
        OnCoinsAdd = 1,
        OnGemAdd = 2,
        OnGemFly = 3,
        OnGainExp = 4,
        OnStarClaim = 5,
        OnCatchNewFish = 6,
        OnBossCatch = 7,
        OnBossMiss = 8,
        OnBoxAdd = 9,
        OnBoxRemove = 10,
        OnGoldTimeStart = 11,
        OnGoldTimeOver = 12,
        OnMapLevelUp = 13,
        SwitchLevelComplete = 14,
        OnTaskEventTrigger = 15,
        OnTaskAdd = 16,
        NewGame = 17,
        RefeshEquip = 18,
        RefeshCrew = 19,
        OnGetCrew = 20,
        OnCoreLvlAdd = 21,
        OnCoreItemLevelUp = 22,
        OnWheelBonusOver = 23,
        OnWheelClicked = 24,
        OnWheelFinished = 25,
        OnChooseGameBottom = 26,
        ShowLevelUpEft = 27,
        MoneyNotEnough = 28,
    }
}
