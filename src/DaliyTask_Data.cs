/*
 * Holds one daily task row. Its columns are read by header name through Csv_Data.value_index.
 */
using UnityEngine;
using System;


public class DaliyTask_Data : Csv_Data {

    public DaliyTask_Data()
        : base()
    {
  
    }

    public int Id { get; set; }//任务索引
    public int Count { get; set; }//完成目标数量
    public String Reward { get; set; }//奖励多少金币
    public String Detail{get;set;}//描述
    public String ItemReward { get; set; }
    public String ResourcesReward { get; set; }
    public String FishReward { get; set; }
    public override void parse_with_string(string data_string)
    {
        string[] splits = data_string.Split(',');

        // Both "Index" and "ID" are read into separate properties. The three reward columns are
        // kept as raw strings.
        this.index = int.Parse(splits[Csv_Data.value_index["Index"]]);
        this.Id = int.Parse(splits[Csv_Data.value_index["ID"]]);
        this.Count = int.Parse(splits[Csv_Data.value_index["Count"]]);
        this.Reward = splits[Csv_Data.value_index["Reward"]];
        this.Detail = splits[Csv_Data.value_index["Detail"]];
        this.ItemReward = splits[Csv_Data.value_index["ItemReward"]];
        this.ResourcesReward = splits[Csv_Data.value_index["ResourcesReward"]];
        this.FishReward = splits[Csv_Data.value_index["FishReward"]];
    }

} 
