using System;

/// <summary>
/// A sign-in day; Reward is "type_value" or "type_table_id_value".
/// </summary>
public class Sign_Data : Csv_Data
{
	public string Reward { get; set; }

	public override void parse_with_string(string data_string)
	{
		string[] splits = data_string.Split(',');
		index = int.Parse(splits[Csv_Data.value_index["Index"]]);
		Reward = splits[Csv_Data.value_index["Reward"]];
	}
}
