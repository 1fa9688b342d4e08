/*
 * Reads a row into its index and the Reward cell, which is kept as an unparsed string.
 */
using System;

public class RiverGodFinishedReward_Data : Csv_Data
{
	public string Reward { get; set; }

	public override void parse_with_string(string data_string)
	{
		string[] splits = data_string.Split(',');
		index = int.Parse(splits[Csv_Data.value_index["Index"]]);
		Reward = splits[Csv_Data.value_index["Reward"]];
	}
}
