/*
 * Parses one comma-separated fish row: identity, sort order, icon, quality and prices, plus one
 * bonus per attribute. Columns are looked up by header name in the shared Csv_Data.value_index
 * map, and the eight bonus columns are gathered into attribute_bouns keyed by
 * Define.Attribute_type.
 */
using System;
using System.Collections.Generic;

public class Fish_Data:Csv_Data_With_Sort_Index
    {
        public Fish_Data()
        {

        }

        public string name_key { get; set; }
        public int icon_index { get; set; }
        public int date_type { get; set; }
        public int quality { get; set; }
        public int sell_price { get; set; }
        /// <summary>
        /// price stays the raw cell text, while sell_price is parsed as an integer.
        /// </summary>
        public string price { get; set; }
        public Dictionary<Define.Attribute_type, int> attribute_bouns { get; set; }

        public override void parse_with_string(string data_string)
        {
            string[] data_string_array = data_string.Split(',');
            index = int.Parse(data_string_array[Csv_Data.value_index["Index"]]);
            sort_index = int.Parse(data_string_array[Csv_Data.value_index["Sort_Index"]]);
            name_key = data_string_array[Csv_Data.value_index["Fish_Key"]];
            icon_index = int.Parse(data_string_array[Csv_Data.value_index["Icon_Index"]]);
            date_type = int.Parse(data_string_array[Csv_Data.value_index["Date_Type"]]);
            quality = int.Parse(data_string_array[Csv_Data.value_index["Quality"]]);
            sell_price = int.Parse(data_string_array[Csv_Data.value_index["Sell_Price"]]);
            price = data_string_array[Csv_Data.value_index["price"]];
            // A fresh dictionary on each parse: Dictionary.Add throws on a repeated key, so
            // reusing the old one on a second parse would fail at the first Add.
            attribute_bouns = new Dictionary<Define.Attribute_type, int>();
            // Each of the eight Attribute_type members gets exactly one entry, so indexing
            // attribute_bouns with any of them succeeds; a zero bonus is stored as 0 rather than
            // left out.
            attribute_bouns.Add(Define.Attribute_type.Armor_Rating, int.Parse(data_string_array[Csv_Data.value_index["Armor_Rating"]]));
            attribute_bouns.Add(Define.Attribute_type.Attack_Speed, int.Parse(data_string_array[Csv_Data.value_index["Attack_Speed"]]));
            attribute_bouns.Add(Define.Attribute_type.Critical_Chance, int.Parse(data_string_array[Csv_Data.value_index["Critical_Chance"]]));
            attribute_bouns.Add(Define.Attribute_type.Evade_Chance, int.Parse(data_string_array[Csv_Data.value_index["Evade_Chance"]]));
            attribute_bouns.Add(Define.Attribute_type.Hit_Point, int.Parse(data_string_array[Csv_Data.value_index["Hit_Point"]]));
            attribute_bouns.Add(Define.Attribute_type.Magic_Damage, int.Parse(data_string_array[Csv_Data.value_index["Magic_Damage"]]));
            attribute_bouns.Add(Define.Attribute_type.Physical_Damage, int.Parse(data_string_array[Csv_Data.value_index["Physical_Damage"]]));
            attribute_bouns.Add(Define.Attribute_type.Spell_Resistance, int.Parse(data_string_array[Csv_Data.value_index["Spell_Resistance"]]));
        }
    }
