/*
 * Reads one row of the god upgrade table, the row index and the faith value, each found by header
 * name in Csv_Data.value_index and parsed with int.Parse.
 */
using System;

public class GodUpgradeCFG:Csv_Data_With_Sort_Index
    {
        public GodUpgradeCFG()
        {

        }

        public int faith { get; set; }

        public override void parse_with_string(string data_string)
        {
            string[] data_string_array = data_string.Split(',');
            index = int.Parse(data_string_array[Csv_Data.value_index["Index"]]);
            faith = int.Parse(data_string_array[Csv_Data.value_index["Faith"]]);
        }
    }
