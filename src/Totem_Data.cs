/*
 * Parses a totem row: plain columns are looked up by header in Csv_Data.value_index, and the Bouns
 * cell is unpacked into Totem_Bouns entries.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A totem row. Bonus cell: "type_value|type_value".
/// </summary>
public class Totem_Data : Csv_Data
{
	public string name_key { get; set; }
	public int icon_index { get; set; }
	public int totem_class { get; set; }
	public int totem_level { get; set; }
	public int fight_power { get; set; }
	public string price { get; set; }
	public List<Totem_Bouns> bouns { get; set; }

	public override void parse_with_string(string data_string)
	{
		string[] splits = data_string.Split(',');
		index = int.Parse(splits[Csv_Data.value_index["Index"]]);
		name_key = splits[Csv_Data.value_index["Name_Key"]];
		icon_index = int.Parse(splits[Csv_Data.value_index["Icon_Index"]]);
		totem_class = int.Parse(splits[Csv_Data.value_index["Totem_Class"]]);
		totem_level = int.Parse(splits[Csv_Data.value_index["Totem_Level"]]);
		fight_power = int.Parse(splits[Csv_Data.value_index["Fight_Power"]]);
		price = splits[Csv_Data.value_index["Price"]];
		// The list is created before the loop, so a blank Bouns cell still gives an empty list,
		// not null.
		bouns = new List<Totem_Bouns>();
		foreach (string pair in String_Tool.prase_to_string_list(splits[Csv_Data.value_index["Bouns"]], '|'))
		{
			// For example, "3_50|7_20" gives two bonuses, type 3 with value 50 and type 7 with
			// value 20; a pair without '_' leaves parts[1] missing and throws.
			string[] parts = pair.Split('_');
			Totem_Bouns one = new Totem_Bouns();
			one.bouns_type = int.Parse(parts[0]);
			one.value = int.Parse(parts[1]);
			bouns.Add(one);
		}
	}
}
