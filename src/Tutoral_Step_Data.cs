/*
 * Parses a tutorial step row: integer flags and indexes are read by header from
 * Csv_Data.value_index, and the three positions go through parse_pos.
 */
using System;
using UnityEngine;
using System.Globalization;

/// <summary>
/// One tutorial step, keyed by des_key ("FieldTutoral_3"), which is also its text key.
/// Positions are written "x_y".
/// </summary>
public class Tutoral_Step_Data : Csv_Data
{
	public string des_key { get; set; }
	public int menu_index { get; set; }
	/// <summary>
	/// These flags stay raw ints; no check limits them to 0 or 1 here.
	/// </summary>
	public int full_screen { get; set; }
	public int need_click { get; set; }
	public int need_finger { get; set; }
	public int headicon_type { get; set; }
	public int info_pos { get; set; }
	public Vector2 top_left { get; set; }
	public Vector2 bottom_right { get; set; }
	public Vector2 finger_pos { get; set; }

	public override void parse_with_string(string data_string)
	{
		string[] splits = data_string.Split(',');
		index = int.Parse(splits[Csv_Data.value_index["Index"]]);
		des_key = splits[Csv_Data.value_index["Des_Key"]];
		menu_index = int.Parse(splits[Csv_Data.value_index["Menu_Index"]]);
		full_screen = int.Parse(splits[Csv_Data.value_index["Full_Screen"]]);
		need_click = int.Parse(splits[Csv_Data.value_index["Need_Click"]]);
		need_finger = int.Parse(splits[Csv_Data.value_index["Need_Finger"]]);
		headicon_type = int.Parse(splits[Csv_Data.value_index["Headicon_Type"]]);
		info_pos = int.Parse(splits[Csv_Data.value_index["Info_Pos"]]);
		top_left = parse_pos(splits[Csv_Data.value_index["Top_Left"]]);
		bottom_right = parse_pos(splits[Csv_Data.value_index["Bottom_Right"]]);
		// Every position cell must hold an "x_y" pair, since none of them is optional here.
		finger_pos = parse_pos(splits[Csv_Data.value_index["Finger_Pos"]]);
	}

	/// <summary>
	/// Splits on '_' and reads both parts with the invariant culture, so "120_-45.5" gives (120,
	/// -45.5); a value without '_' leaves xy[1] missing and throws, and any parts after the second
	/// are ignored.
	/// </summary>
	private static Vector2 parse_pos(string s)
	{
		string[] xy = s.Split('_');
		return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
	}
}
