/*
 * Parses one background layer row, with columns looked up by header in Csv_Data.value_index; the
 * float columns are read with the invariant culture, so a decimal point parses on any locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One scrolling layer of a battle background; rows share index and differ by layer.
/// </summary>
public class Terrain_Data : Csv_Data
{
	public int layer { get; set; }
	public List<string> path_list { get; set; }
	public float depth { get; set; }
	public float loop_length { get; set; }
	public float natural_speed { get; set; }
	public float x_factor { get; set; }
	public float y_factor { get; set; }

	public override void parse_with_string(string data_string)
	{
		// Because the row is split on ',', no cell, paths included, may contain a comma.
		string[] splits = data_string.Split(',');
		index = int.Parse(splits[Csv_Data.value_index["Index"]]);
		layer = int.Parse(splits[Csv_Data.value_index["Layer"]]);
		// A Path_List cell such as "a|b" gives two paths; each piece is trimmed and blank pieces
		// are dropped.
		path_list = String_Tool.prase_to_string_list(splits[Csv_Data.value_index["Path_List"]], '|');
		depth = float.Parse(splits[Csv_Data.value_index["Depth"]], CultureInfo.InvariantCulture);
		loop_length = float.Parse(splits[Csv_Data.value_index["Loop_Length"]], CultureInfo.InvariantCulture);
		natural_speed = float.Parse(splits[Csv_Data.value_index["Natural_Speed"]], CultureInfo.InvariantCulture);
		x_factor = float.Parse(splits[Csv_Data.value_index["X_Factor"]], CultureInfo.InvariantCulture);
		y_factor = float.Parse(splits[Csv_Data.value_index["Y_Factor"]], CultureInfo.InvariantCulture);
	}
}
