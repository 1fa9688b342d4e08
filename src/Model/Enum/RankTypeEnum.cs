namespace Model.Enum
{
    /// <summary>
    /// PVP rank, in the order of Define.rank_type.
    /// </summary>
    public enum RankTypeEnum
    {
        Bronze,
        Silver,
        Gold,
        Diamond,
        Master,
        King
    }
}
