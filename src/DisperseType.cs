/// <summary>
/// Buff dispersibility; Disperse.False maps to DisperseType_Un, a buff that cannot be dispersed.
/// </summary>
public enum DisperseType
{
	DisperseType_Clear = 0,
	DisperseType_Un = 1,
}
