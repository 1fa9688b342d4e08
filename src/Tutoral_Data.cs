using System;

/// <summary>
/// A tutorial: type is the Define.Tutoral_Type name, step its number of steps.
/// </summary>
public class Tutoral_Data : Csv_Data
{
	public string type { get; set; }
	public int step { get; set; }

	public override void parse_with_string(string data_string)
	{
		string[] splits = data_string.Split(',');
		index = int.Parse(splits[Csv_Data.value_index["Index"]]);
		type = splits[Csv_Data.value_index["Type"]];
		step = int.Parse(splits[Csv_Data.value_index["Step"]]);
	}
}
