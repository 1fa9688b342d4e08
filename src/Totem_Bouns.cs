/// <summary>
/// One bonus of a totem row: value added to the buff key bouns_type.
/// </summary>
public class Totem_Bouns {
	public int bouns_type { get; set; }
	public int value { get; set; }
}
