/// <summary>
/// Control kinds as integers: none is 0, and boss is 1.
/// </summary>
public enum ControlType
{
	ControlType_None = 0,
	ControlType_Boss = 1,
}
