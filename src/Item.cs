/*
 * Plain record of an item stack with its class, table index and count, defaulting to zero
 * materials.
 */
using UnityEngine;

public class Item  {

	public Item(Define.Item_class new_class = Define.Item_class.Materials, int new_index = 0, int new_num = 0) {
		item_class = new_class;
		index = new_index;
		num = new_num;
	}

	public Define.Item_class item_class { get; set; }

	public int index { get; set; }

	public int num { get; set; }
}
