/*
 * Parses a talent row into its name key, rank, effect index and effect value, finding each column
 * by its header name through Csv_Data.value_index.
 */
using System;
using System.Globalization;

public class Talent_Data : Csv_Data
{
	public string name_key { get; set; }
	public int rank { get; set; }
	public int effect_index { get; set; }
	public float effect_value { get; set; }

	public override void parse_with_string(string data_string)
	{
		string[] splits = data_string.Split(',');
		index = int.Parse(splits[Csv_Data.value_index["Index"]]);
		name_key = splits[Csv_Data.value_index["Name_Key"]];
		rank = int.Parse(splits[Csv_Data.value_index["Rank"]]);
		effect_index = int.Parse(splits[Csv_Data.value_index["Effect_Index"]]);
		// The invariant culture makes "1.5" parse as 1.5 whatever the device locale.
		effect_value = float.Parse(splits[Csv_Data.value_index["Effect_Value"]], CultureInfo.InvariantCulture);
	}
}
