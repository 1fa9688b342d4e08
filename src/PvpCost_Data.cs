using System;

/// <summary>
/// Diamond cost of the arena refresh, keyed by the refresh count.
/// </summary>
public class PvpCost_Data : Csv_Data
{
	public int cost { get; set; }

	public override void parse_with_string(string data_string)
	{
		string[] splits = data_string.Split(',');
		index = int.Parse(splits[Csv_Data.value_index["Index"]]);
		cost = int.Parse(splits[Csv_Data.value_index["Cost"]]);
	}
}
