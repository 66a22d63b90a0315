namespace SydaTia.Game
{
    /// <summary>
    /// What CrewPanel and SkillInfoPanel show: crew members (EQUIP) or core skills (CARRIER).
    /// </summary>
    public enum CrewUnlockType
    {
        EQUIP = 1,
        CARRIER = 2,
    }
}
