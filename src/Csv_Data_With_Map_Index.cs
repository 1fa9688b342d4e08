using UnityEngine;

/// <summary>
/// Base for rows that belong to a stage and a difficulty.
/// </summary>
public class Csv_Data_With_Map_Index : Csv_Data {
	public Csv_Data_With_Map_Index() : base() {}

	// stage index and diff index is used for stages and map levels
	public int stage_index {get;set;}

	public int diff_index {get;set;}
}
