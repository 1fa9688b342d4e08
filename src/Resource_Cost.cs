/*
 * Cost of an action in gold, experience and a list of material stacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class Resource_Cost  {

	public Resource_Cost() {
		gold = 0;
		exp = 0;
		material_list = new List<Item> ();
	}

	public int gold { get; set; }

	public int exp { get; set; }

	public List<Item> material_list { get; set; }

	/// <summary>
	/// Parses entries separated by | into index_num pairs: 3_10|5_2 adds 10 of material 3 and 2 of
	/// material 5; an empty string adds nothing.
	/// </summary>
	public void set_material_by_string(string str) {
		if (str.Length <= 0) {
			return;
		}

		string[] data_list = str.Split ('|');
		for (int i = 0; i < data_list.Length; i++) {
			string[] new_temp = data_list [i].Split ('_');
			material_list.Add (new Item(Define.Item_class.Materials, int.Parse(new_temp[0]), int.Parse(new_temp[1])));
		}
	}
}
