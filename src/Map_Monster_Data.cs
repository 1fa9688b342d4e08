/*
 * Reads one monster-wave row of a map stage: the stage and difficulty indexes inherited from
 * Csv_Data_With_Map_Index, the wave count, a monster count range, a monster level and a pool
 * index.
 */
using System;

public class Map_Monster_Data:Csv_Data_With_Map_Index
    {
        public Map_Monster_Data()
        {

        }
        public int wave_count { get; set; }
        public int min_num { get; set; }
        public int max_num{ get; set; }
        public int monster_level { get; set; }
        public int pool_index { get; set; }

        public override void parse_with_string(string data_string)
        {
            string[] data_string_array = data_string.Split(',');
            index = int.Parse(data_string_array[Csv_Data.value_index["Index"]]);
            stage_index = int.Parse(data_string_array[Csv_Data.value_index["Stage_Index"]]);
            diff_index = int.Parse(data_string_array[Csv_Data.value_index["Difficulty_Index"]]);
            wave_count = int.Parse(data_string_array[Csv_Data.value_index["Wave_Count"]]);
            // min_num and max_num come from the Monster_Count_Min and Monster_Count_Max columns
            // and are stored exactly as read.
            min_num = int.Parse(data_string_array[Csv_Data.value_index["Monster_Count_Min"]]);
            max_num = int.Parse(data_string_array[Csv_Data.value_index["Monster_Count_Max"]]);
            monster_level = int.Parse(data_string_array[Csv_Data.value_index["Monster_Level"]]);
            pool_index = int.Parse(data_string_array[Csv_Data.value_index["Monster_Pool_Index"]]);
        }
    }
