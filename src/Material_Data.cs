/*
 * Parses one comma-separated row of material base data, finding each column's position by header
 * name through Csv_Data.value_index.
 */
using System;

public class Material_Data : Csv_Data_With_Sort_Index
{
	public string name_key { get; set; }
	public int icon_index { get; set; }
	public int quality { get; set; }
	public int sell_price { get; set; }
	public string price { get; set; }
	public int faith_rate { get; set; }

	public override void parse_with_string(string data_string)
	{
		// A plain split is used, so a cell containing a comma shifts the columns after it.
		string[] splits = data_string.Split(',');
		index = int.Parse(splits[Csv_Data.value_index["Index"]]);
		sort_index = int.Parse(splits[Csv_Data.value_index["Sort_Index"]]);
		name_key = splits[Csv_Data.value_index["Name_Key"]];
		icon_index = int.Parse(splits[Csv_Data.value_index["Icon_Index"]]);
		quality = int.Parse(splits[Csv_Data.value_index["Quality"]]);
		sell_price = int.Parse(splits[Csv_Data.value_index["Sell_Price"]]);
		// Price is kept as raw text, while the other numeric columns go through int.Parse, which
		// throws on a blank cell.
		price = splits[Csv_Data.value_index["Price"]];
		faith_rate = int.Parse(splits[Csv_Data.value_index["Faith_Rate"]]);
	}
}
