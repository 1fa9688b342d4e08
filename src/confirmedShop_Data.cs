/*
 * Holds one row with an index and an Id, each read by header name through Csv_Data.value_index.
 */
using UnityEngine;
using System;

public class ConfirmedShop_Data : Csv_Data {
    public ConfirmedShop_Data():base()
    {
  
    }

    public int Id{get;set;}
    //神芒礼包Id

    public override void parse_with_string (string data_string) 
    {
        string[] splits = data_string.Split(',');

        this.index = int.Parse (splits [Csv_Data.value_index ["Index"]]);
        this.Id = int.Parse (splits [Csv_Data.value_index ["ID"]]); 
    }
}
