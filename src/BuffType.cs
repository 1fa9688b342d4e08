/// <summary>
/// Buff kinds as integers: buff is 0, debuff is 1, add is 2.
/// </summary>
public enum BuffType
{
	BuffType_Buff = 0,
	BuffType_DeBuff = 1,
	BuffType_Add = 2,
}
