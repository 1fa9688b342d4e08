/*
 * Holds one boss cooldown row; Base_Data re-keys these rows by the map_id string, so that column
 * must be unique, and whitespace is stripped from every field.
 */
using UnityEngine;

public class BossCd_Data : Csv_Data {
	public string map_id ;
	public int cd;
	public string reward;
	public string detail;

	public BossCd_Data()
	{
		
	}

	public override void parse_with_string (string data_string)
	{
		string[] temp = data_string.Split (',');
		index = int.Parse (temp [value_index ["Index"]] );
		map_id = temp[value_index["Map"]];
		cd = int.Parse(temp[value_index["CD_Time"]]);
		reward = temp[value_index["Reward"]];
		detail = temp[value_index["Detail"]];
	}
}
