using System;

/// <summary>
/// Prosperity needed to reach the tribe level given by index.
/// </summary>
public class TribeLevelUpdate_Data : Csv_Data
{
	public int Prosperity { get; set; }

	public override void parse_with_string(string data_string)
	{
		string[] splits = data_string.Split(',');
		index = int.Parse(splits[Csv_Data.value_index["Index"]]);
		Prosperity = int.Parse(splits[Csv_Data.value_index["Prosperity"]]);
	}
}
