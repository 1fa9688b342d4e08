/*
 * Parses one comma-separated row of the diamond price table into count, cost, detail and
 * first_reward, finding each column through the shared Csv_Data.value_index map of header names to
 * positions.
 */
using System;

public class DiamondCSV_Data:Csv_Data
    {
    
        public DiamondCSV_Data()
        {

        }
        public int id{get;set;}
        public int count { get; set; }
        public int cost { get; set; }
        public string detail { get; set; }
     
        public string reward_detail { get; set; }
     
        public int first_reward { get; set; }




        public override void parse_with_string(string data_string)
        {
            // Plain Split(',') with no quote handling, so no cell may contain a comma; int.Parse
            // throws FormatException on an empty or non-numeric cell.
            string[] data_string_array = data_string.Split(',');
            index = int.Parse(data_string_array[Csv_Data.value_index["Index"]]);
            detail = data_string_array[value_index["detail"]];
            count = int.Parse(data_string_array[value_index["Count"]]);
            cost = int.Parse(data_string_array[value_index["Cost"]]);
            first_reward = int.Parse(data_string_array[value_index["FirstReward"]]);
        }
    }
