/*
 * Parses one boss-stage row: the stage and difficulty indexes inherited from
 * Csv_Data_With_Map_Index, the monster id list and level, the hp and attack factors, and the
 * default skill levels. Columns are looked up by header name in the shared Csv_Data.value_index
 * map, and only the two factors are floats.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class Map_Boss_Data:Csv_Data_With_Map_Index
    {
        public Map_Boss_Data()
        {

        }
        public List<int> monster_list { get; set; }
        public int monster_level { get; set; }
        /// <summary>
        /// Floats, unlike the integer columns, so a cell such as 1.5 keeps its fraction.
        /// </summary>
        public float hp_factor { get; set; }
        public float attack_factor { get; set; }
        public List<int> default_skill_level { get; set; }

        /// <summary>
        /// monster_list and default_skill_level are '|'-joined integer lists, for example "201|202"
        /// gives two ids. The factors are parsed with the invariant culture, so "1.5" reads the same
        /// in every locale.
        /// </summary>
        public override void parse_with_string(string data_string)
        {
            string[] data_string_array = data_string.Split(',');
            // int.Parse here uses the current culture, which makes no difference for plain digits;
            // an empty or non-numeric cell throws FormatException.
            index = int.Parse(data_string_array[Csv_Data.value_index["Index"]]);
            stage_index = int.Parse(data_string_array[Csv_Data.value_index["Stage_Index"]]);
            diff_index = int.Parse(data_string_array[Csv_Data.value_index["Difficulty_Index"]]);
            monster_list = String_Tool.prase_to_int_list(data_string_array[Csv_Data.value_index["Monster_List"]], '|');
            monster_level = int.Parse(data_string_array[Csv_Data.value_index["Monster_Level"]]);
            hp_factor = float.Parse(data_string_array[Csv_Data.value_index["Hp_Factor"]], CultureInfo.InvariantCulture);
            attack_factor = float.Parse(data_string_array[Csv_Data.value_index["Attack_Factor"]], CultureInfo.InvariantCulture);
            default_skill_level = String_Tool.prase_to_int_list(data_string_array[Csv_Data.value_index["Default_Skill_Level"]], '|');
        }
    }
