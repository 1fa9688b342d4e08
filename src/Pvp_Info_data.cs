/// <summary>
/// The player's arena standing: place in the ranking and rank (index into Define.rank_type).
/// </summary>
public class Pvp_Info_data {
	public int rankNo;
	public int rankTypeEnum;
}
