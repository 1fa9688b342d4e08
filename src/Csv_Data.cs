/*
 * The base class for table rows. It maps header names to column positions in one static
 * dictionary, and every row type reads its columns through that dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Csv_Data {

	public static Dictionary<string, int> value_index = new Dictionary<string, int> {};

	//set up start index for inherited client.
	public static void init_value_index(string data_string) 
	{
		// The map is shared by all subclasses, so it must be rebuilt from each table's header
		// before that table's rows are parsed. A duplicate header name throws on Add.
		value_index.Clear ();

		string[] data_index = data_string.Split(',');
		for (int i = 0; i < data_index.Length; ++i) {
			value_index.Add(data_index[i], i);
		}
    }

	public virtual void parse_with_string (string data_string) {	}

	public int index{get;set;}

}
