/*
 * Reads one map-area row: the index, the stage and difficulty indexes inherited from
 * Csv_Data_With_Map_Index, then terrain, search time and hourly gold and exp yields, all through
 * int.Parse with columns found by header name in Csv_Data.value_index.
 */
using System;

public class Map_Area_Data:Csv_Data_With_Map_Index
    {
        public Map_Area_Data()
        {

        }
        public int terrain { get; set; }
        public int search_time { get; set; }
        public int gold_per_hour { get; set; }
        public int exp_per_hour { get; set; }

        public override void parse_with_string(string data_string)
        {
            string[] data_string_array = data_string.Split(',');
            index = int.Parse(data_string_array[Csv_Data.value_index["Index"]]);
            stage_index = int.Parse(data_string_array[Csv_Data.value_index["Stage_Index"]]);
            diff_index = int.Parse(data_string_array[Csv_Data.value_index["Difficulty_Index"]]);
            terrain = int.Parse(data_string_array[Csv_Data.value_index["Terrain"]]);
            search_time = int.Parse(data_string_array[Csv_Data.value_index["Search_Time"]]);
            // The hourly fields come from the Drops_ByHours_Gold and Drops_ByHours_Exp columns,
            // not from columns named after the properties.
            gold_per_hour = int.Parse(data_string_array[Csv_Data.value_index["Drops_ByHours_Gold"]]);
            exp_per_hour = int.Parse(data_string_array[Csv_Data.value_index["Drops_ByHours_Exp"]]);
        }
    }
