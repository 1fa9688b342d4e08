/// <summary>
/// Dispersibility as a yes/no: False is a buff that cannot be dispersed.
/// </summary>
public static class Disperse
{
	public const DisperseType False = DisperseType.DisperseType_Un;
}
