namespace Model.Enum
{
    /// <summary>
    /// The tribe's age as the server sends it, in the order of Define.Tribe_age.
    /// </summary>
    public enum Tribe_Age_Type
    {
        Stone_Age,
        Ancient_Age,
        Medieval_Age
    }
}
