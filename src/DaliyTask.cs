/// <summary>
/// Progress of one daily task (id is a Define.DaliyTaskType).
/// </summary>
public class DaliyTask {
	public int id;
	public int count;
	public bool rewarded;
}
