/*
 * Reads one comma-separated row of a permanent task table: the row index, ID and SubID, a target
 * Count, and several reward and detail strings kept as raw text. Columns are found by header name
 * in the shared Csv_Data.value_index map.
 */
using System;

public class ForeverTask_Data : Csv_Data
{
    public ForeverTask_Data()
    {

    }
    public int Id { get; set; }
    public int SubId { get; set; }
    public int Count { get; set; }
    public string Reward { get; set; }
    public string Detail { get; set; }

    public string ItemReward { get; set; }

    public string ResourcesReward { get; set; }

    public string FishReward { get; set; }
 


    public override void parse_with_string(string data_string)
    {
        string[] data_string_array = data_string.Split(',');
        index = int.Parse(data_string_array[Csv_Data.value_index["Index"]]);
        // Id and SubId come from their own columns and are separate from the inherited index read
        // just above.
        Id = int.Parse(data_string_array[Csv_Data.value_index["ID"]]);
        SubId = int.Parse(data_string_array[Csv_Data.value_index["SubID"]]);
        Count = int.Parse(data_string_array[Csv_Data.value_index["Count"]]);
        Reward = data_string_array[Csv_Data.value_index["Reward"]];
        Detail = data_string_array[Csv_Data.value_index["Detail"]];
        ItemReward = data_string_array[Csv_Data.value_index["ItemReward"]];
        ResourcesReward = data_string_array[Csv_Data.value_index["ResourcesReward"]];
        FishReward = data_string_array[Csv_Data.value_index["FishReward"]];
    }
}
