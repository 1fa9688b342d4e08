/*
 * Inventory counts for one player. Materials, totems and fishes are lists pre-filled with zeros up
 * to the sizes set in Define, so they are indexed directly by id. Items and their new flags are
 * dictionaries keyed by id that start empty. totem_is_new runs parallel to totems.
 */
using UnityEngine;
using System.Collections.Generic;


public class Stock  {
	public Stock() {
		materials = new List<int>(new int[Define.material_count]);

		items = new Dictionary<int, int> ();

		totems = new List<int>(new int[Define.totem_count]);
		fishes = new List<int> (new int[Define.fishes_count]);

		totem_is_new = new List<bool> (new bool[Define.totem_count]);
		item_is_new = new Dictionary<int, bool> ();
	}

	/// <summary>
	/// 素材ストック情報
	/// </summary>
	/// <value>The materials.</value>
	public List<int> materials{ get; set; }

	/// <summary>
	/// アイテムストック情報
	/// </summary>
	/// <value>The items.</value>
	public Dictionary<int, int> items{ get; set; }

	/// <summary>
	/// 圖騰持ってる情報
	/// </summary>
	/// <value>The totems.</value>
	public List<int> totems { get; set; }
	public List<int> fishes { get; set; }
	public List<bool> totem_is_new { get; set; }
	public Dictionary<int, bool> item_is_new { get; set; }
}
