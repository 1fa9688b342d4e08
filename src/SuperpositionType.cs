/// <summary>
/// Two superposition modes: overlay is 0 and add is 1.
/// </summary>
public enum SuperpositionType
{
	SuperpositionType_Overlay = 0,
	SuperpositionType_Add = 1,
}
