/// <summary>
/// Where a skill's effect is attached; Evn places it in the battle scene instead of on a unit.
/// </summary>
public enum AttachType
{
	Unit = 0,
	Evn = 1,
}
