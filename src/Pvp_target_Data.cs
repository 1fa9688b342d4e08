/// <summary>
/// An arena opponent; WinDetailInfo: 0 lost to it, 1 beaten, 2 not yet challenged.
/// </summary>
public class Pvp_target_Data {
	public int ID;
	public string RoleName;
	public int WinPoint;
	public string HeadImg;
	public int RankType;
	public int WinDetailInfo;
}
