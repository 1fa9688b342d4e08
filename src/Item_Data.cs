/*
 * Parses one comma-separated item row into name key, price text, icon, quality, shop count and a
 * bag-use flag, with columns located by header name through the shared Csv_Data.value_index map.
 */
using System;

public class Item_Data:Csv_Data_With_Sort_Index
    {
        public Item_Data()
        {

        }

        public string price { get; set; }
        public string name_key { get; set; }
        public int icon_index { get; set; }
        public int Quality { get; set; }
        public int Shop_Count { get; set; }
        public bool can_use_in_bag { get; set; }

        public override void parse_with_string(string data_string)
        {
            string[] data_string_array = data_string.Split(',');
            index = int.Parse(data_string_array[Csv_Data.value_index["Index"]]);
            sort_index = int.Parse(data_string_array[Csv_Data.value_index["Sort_Index"]]);
            name_key = data_string_array[Csv_Data.value_index["Name_Key"]];
            // Price is kept as raw text, not parsed.
            price = data_string_array[Csv_Data.value_index["Price"]];
            icon_index = int.Parse(data_string_array[Csv_Data.value_index["IconIndex"]]);
            Quality = int.Parse(data_string_array[Csv_Data.value_index["Quality"]]);
            Shop_Count = int.Parse(data_string_array[Csv_Data.value_index["Shop_Count"]]);
            // The property name differs from its column, Can_Directly_Use; only the exact text
            // "TRUE" sets it.
            can_use_in_bag = data_string_array[Csv_Data.value_index["Can_Directly_Use"]] == "TRUE";
        }
    }
