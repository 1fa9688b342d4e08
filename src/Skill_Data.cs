/*
 * Parses a skill row into typed fields, looking up each column by its header through
 * Csv_Data.value_index; list cells become lists through String_Tool.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A hero skill. The per-level lists (action_rate, fight_power, des_data) are read by level - 1.
/// </summary>
public class Skill_Data : Csv_Data
{
	public string name_key { get; set; }
	public int icon_index { get; set; }
	public int action_index { get; set; }
	public List<int> action_rate { get; set; }
	public List<int> passive_List { get; set; }
	public List<int> fight_power { get; set; }
	public List<string> des_data { get; set; }
	public string show_text_key { get; set; }

	/// <summary>
	/// A skill counts as passive when its Passive_List cell held at least one entry; a blank cell
	/// gives an empty list, so that skill is not passive.
	/// </summary>
	public bool is_passive()
	{
		return passive_List.Count > 0;
	}

	public override void parse_with_string(string data_string)
	{
		string[] splits = data_string.Split(',');
		index = int.Parse(splits[Csv_Data.value_index["Index"]]);
		name_key = splits[Csv_Data.value_index["Name_Key"]];
		icon_index = int.Parse(splits[Csv_Data.value_index["Icon_Index"]]);
		action_index = int.Parse(splits[Csv_Data.value_index["Action_Index"]]);
		// For example, "10|20|30" gives [10, 20, 30], and level 2 reads action_rate[1], which is
		// 20.
		action_rate = String_Tool.prase_to_int_list(splits[Csv_Data.value_index["Action_Rate"]], '|');
		passive_List = String_Tool.prase_to_int_list(splits[Csv_Data.value_index["Passive_List"]], '|');
		fight_power = String_Tool.prase_to_int_list(splits[Csv_Data.value_index["Fight_Power"]], '|');
		// Each level's parameters are joined with '|' inside the level, levels with ';'.
		des_data = String_Tool.prase_to_string_list(splits[Csv_Data.value_index["Des_Data"]], ';');
		show_text_key = splits[Csv_Data.value_index["Show_Text_Key"]];
	}
}
