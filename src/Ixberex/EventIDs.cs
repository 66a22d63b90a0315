namespace Ixberex
{
    /// <summary>
    /// Framework events; values start above the game's EventID range (1..99999).
    /// </summary>
    public enum EngineEventID
    {
        OnPanelUpdate = 100001,
    }

    /// <summary>
    /// Events of the store and ad services; values start above EngineEventID's range.
    /// </summary>
    public enum SDKEventID
    {
        OnPurchaseSuccess = 200001,
    }
}
