/*
 * Turns one comma-separated seed row into typed fields, finding each column through
 * Csv_Data.value_index by its header name, so the order of columns in the file does not matter.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A seed row. icon_list holds one icon per growth phase; harvest is the raw reward string.
/// </summary>
public class Plant_Data : Csv_Data
{
	public string name_key { get; set; }
	public int icon_index { get; set; }
	public List<int> icon_list { get; set; }
	public int quality { get; set; }
	public int grow_time { get; set; }
	public string harvest { get; set; }
	public string sprice { get; set; }

	public override void parse_with_string(string data_string)
	{
		string[] splits = data_string.Split(',');
		index = int.Parse(splits[Csv_Data.value_index["Index"]]);
		name_key = splits[Csv_Data.value_index["Name_Key"]];
		icon_index = int.Parse(splits[Csv_Data.value_index["Icon_Index"]]);
		// A blank Icon_List cell gives an empty list, since String_Tool skips blank pieces.
		icon_list = String_Tool.prase_to_int_list(splits[Csv_Data.value_index["Icon_List"]], '|');
		quality = int.Parse(splits[Csv_Data.value_index["Quality"]]);
		grow_time = int.Parse(splits[Csv_Data.value_index["Grow_Time"]]);
		harvest = splits[Csv_Data.value_index["Harvest"]];
		// The "Price" column is stored in sprice without being parsed.
		sprice = splits[Csv_Data.value_index["Price"]];
	}
}
