/*
 * Reads one comma-separated row into index, level, gold and exp, each cell located by header name
 * through Csv_Data.value_index and parsed with int.Parse, which throws on an empty or non-numeric
 * cell.
 */
using System;

public class DismisseHero_Data:Csv_Data
    {
        public int level;
        
        public int gold;

        public int exp;
        public DismisseHero_Data()
        {
        }

        public override void parse_with_string(string data_string)
        {
            string[] data_string_array = data_string.Split(',');
            index = int.Parse(data_string_array[Csv_Data.value_index["Index"]]);
            level = int.Parse(data_string_array[Csv_Data.value_index["Level"]]);
            gold = int.Parse(data_string_array[Csv_Data.value_index["Gold"]]);
            exp = int.Parse(data_string_array[Csv_Data.value_index["Exp"]]);
        }

    }
