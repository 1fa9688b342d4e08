/// <summary>
/// One row of the arena ranking page.
/// </summary>
public class Pvp_rank_data {
	public string name;
	public int WinPoint;
	public string head_icon;
	public int RankType;
}
