using System;

/// <summary>
/// One farm plot: a new plot is locked and empty until the server's lands fill it.
/// </summary>
public class Field {
	public Define.Field_state state = Define.Field_state.kLocked;
	public int seed_id;
	public int phase;
	public DateTime harvest_time;
	public TimeSpan need_growing_time;
}
