using System;
using System.Collections.Generic;

/// <summary>
/// A pool of creature indexes that a map stage draws its monsters from.
/// </summary>
public class Monster_Pool_Data : Csv_Data
{
	public List<int> monster_list { get; set; }

	public override void parse_with_string(string data_string)
	{
		string[] splits = data_string.Split(',');
		index = int.Parse(splits[Csv_Data.value_index["Index"]]);
		monster_list = String_Tool.prase_to_int_list(splits[Csv_Data.value_index["Monster_List"]], '|');
	}
}
