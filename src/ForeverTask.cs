/// <summary>
/// Progress of one long-term task (id is a Define.ForEverTaskType); last_subid is the last stage rewarded.
/// </summary>
public class ForeverTask {
	public int id;
	public int last_subid;
	public int count;
}
