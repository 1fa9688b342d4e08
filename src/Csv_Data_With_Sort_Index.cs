/*
 * Adds a sort_index to a table row.
 */
using UnityEngine;

public class Csv_Data_With_Sort_Index : Csv_Data {
	public Csv_Data_With_Sort_Index() : base() {}
	public int sort_index {get;set;}
}
