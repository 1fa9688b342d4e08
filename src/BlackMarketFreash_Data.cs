/*
 * Holds one shop table row: index and count parsed as integers, price kept as raw text, each found
 * by header column name.
 */
using UnityEngine;

public class BlackMarketFreash_Data : Csv_Data {

	public BlackMarketFreash_Data()
	{

	}
	public int count
	{
		get;
		set;
	}
	public string price
	{
		get;
		set;
	}
	public override void parse_with_string (string data_string)
	{
		string[] temp = data_string.Split (',');
		index = int.Parse (temp [value_index ["Index"]] );
		count = int.Parse (temp [value_index ["Count"]] );
		price = temp [value_index ["Price"]];
	}
}
