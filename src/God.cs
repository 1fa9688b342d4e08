/// <summary>
/// One god the tribe owns: its type (Base_Data.god key), level and the faith put into it.
/// </summary>
public class God {
	public God(int type, int level) {
		this.type = type;
		this.level = level;
		currentFaith = 0;
	}

	public int type;
	public int level;
	public int currentFaith;
}
