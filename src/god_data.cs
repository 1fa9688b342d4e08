/*
 * Parses one comma-separated god row: display keys, icon indexes for the god and its passive and
 * active parts, the passive buff and active action ids, an unlock level, and sound effect names.
 * Columns come from the shared Csv_Data.value_index map by header name, so the order of the
 * assignments is free and differs from the property order.
 */
using System;
using System.Collections.Generic;

public class God_Data:Csv_Data_With_Sort_Index
    {
        public God_Data()
        {

        }

        public string name_key { get; set; }
        public int icon_index { get; set; }
        public string pet_key { get; set; }
        public int passive_icon_index { get; set; }
        public int passive_buff { get; set; }
        public int active_icon_index { get; set; }
        public int active_action { get; set; }
        public int unlock_level { get; set; }
        public string passive_key { get; set; }
        public string active_key { get; set; }
        public string show_SE { get; set; }
        public List<string> effect_SE { get; set; }

        public override void parse_with_string(string data_string)
        {
            string[] data_string_array = data_string.Split(',');
            index = int.Parse(data_string_array[Csv_Data.value_index["Index"]]);
            sort_index = int.Parse(data_string_array[Csv_Data.value_index["Sort_Index"]]);
            name_key = data_string_array[Csv_Data.value_index["Name_Key"]];
            icon_index = int.Parse(data_string_array[Csv_Data.value_index["Icon_Index"]]);
            pet_key = data_string_array[Csv_Data.value_index["Pet_Key"]];
            passive_icon_index = int.Parse(data_string_array[Csv_Data.value_index["Passive_Icon_Index"]]);
            passive_buff = int.Parse(data_string_array[Csv_Data.value_index["Passive_Buff"]]);
            active_icon_index = int.Parse(data_string_array[Csv_Data.value_index["Active_Icon_Index"]]);
            active_action = int.Parse(data_string_array[Csv_Data.value_index["Active_Action"]]);
            passive_key = data_string_array[Csv_Data.value_index["Passive_Key"]];
            active_key = data_string_array[Csv_Data.value_index["Active_Key"]];
            // unlock_level is read here, after the keys, though it is declared before them; the
            // order has no effect because each assignment stands alone.
            unlock_level = int.Parse(data_string_array[Csv_Data.value_index["Unlock_Level"]]);
            // show_SE keeps one raw cell, while effect_SE splits its cell on '|' into a list,
            // since ',' already separates the row's cells.
            show_SE = data_string_array[Csv_Data.value_index["Show_SE"]];
            effect_SE = String_Tool.prase_to_string_list(data_string_array[Csv_Data.value_index["Effect_SE"]], '|');
        }
    }
