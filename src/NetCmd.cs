/// <summary>
/// Action ids sent by the totem menus.
/// </summary>
public static class NetCmd {
	public const int AddOrChangeHeroTotem = ActionIDDefine.AddOrChangeHeroTotem;
}
