using System;

/// <summary>
/// Cost of a raid (StrikeCost), keyed by the raid count.
/// </summary>
public class Riad_Data : Csv_Data
{
	public int Cost { get; set; }

	public override void parse_with_string(string data_string)
	{
		string[] splits = data_string.Split(',');
		index = int.Parse(splits[Csv_Data.value_index["Index"]]);
		Cost = int.Parse(splits[Csv_Data.value_index["Cost"]]);
	}
}
