/*
 * Holds one shop table row of five integer fields, parsed from a comma-split line whose columns
 * are found by header name through value_index; a non-numeric cell makes int.Parse throw.
 */
using UnityEngine;

public class BlackMarket_Data : Csv_Data {
	
	public BlackMarket_Data()
	{
		
	}
	public int id
	{
		get;
		set;
	}
	public int type_id
	{
		get;
		set;
	}
	public int buy_type
	{
		get;
		set;
	}
	public int increase
	{
		get;
		set;
	}
	public override void parse_with_string (string data_string)
	{
		string[] temp = data_string.Split (',');
		index = int.Parse (temp [value_index ["Index"]]);
		id = int.Parse (temp [value_index ["ID"]]);
		type_id = int.Parse (temp [value_index ["TypeID"]]);
		buy_type = int.Parse(temp [value_index ["BuyType"]]);
		increase = int.Parse (temp [value_index ["Increase"]]);
	}
}
