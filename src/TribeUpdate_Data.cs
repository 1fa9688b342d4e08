using System;

/// <summary>
/// An age upgrade of the tribe: the tribe level and the map stage ("main_stage") it needs.
/// </summary>
public class TribeUpdate_Data : Csv_Data
{
	public int Level { get; set; }
	public string PassLevel { get; set; }

	public override void parse_with_string(string data_string)
	{
		string[] splits = data_string.Split(',');
		index = int.Parse(splits[Csv_Data.value_index["Index"]]);
		Level = int.Parse(splits[Csv_Data.value_index["Level"]]);
		PassLevel = splits[Csv_Data.value_index["PassLevel"]];
	}
}
