/// <summary>
/// Buff target kinds: the bound unit is 0 and SELF is 1.
/// </summary>
public enum BuffTargetType
{
	BuffTargetType_BindUnit = 0,
	SELF = 1,
}
