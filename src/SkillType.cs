/// <summary>
/// Three skill kinds, numbered 0 to 2: normal, active and passive.
/// </summary>
public enum SkillType
{
	NormalType = 0,
	ActiveType = 1,
	PassiveType = 2,
}
