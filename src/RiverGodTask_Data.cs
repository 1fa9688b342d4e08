using System;

/// <summary>
/// A river god task: TaskItem is "material_count|material_count", TaskReward "fishQuality_count".
/// </summary>
public class RiverGodTask_Data : Csv_Data
{
	public string TaskItem { get; set; }
	public string TaskReward { get; set; }

	public override void parse_with_string(string data_string)
	{
		string[] splits = data_string.Split(',');
		index = int.Parse(splits[Csv_Data.value_index["Index"]]);
		TaskItem = splits[Csv_Data.value_index["TaskItem"]];
		TaskReward = splits[Csv_Data.value_index["TaskReward"]];
	}
}
