namespace Model.Enum
{
    /// <summary>
    /// Which line-up a formation change (action 1008, "type") applies to.
    /// </summary>
    public enum HeroFightTypeEnum
    {
        PVE = 1,
        PVP = 2
    }
}
