/*
 * Shows warehouse stock in three tabs: materials, usable items and totems. OnEnable moves the
 * shared item list into this scroll view, and reset_scroll_list_and_btn gathers the indexes of
 * in-stock entries for the current tab, sets up the scroll controller, highlights the tab and
 * starts fill_grid. fill_grid grows the shared element pool as needed, binds each element to an
 * index or leaves it blank, spreads work over frames past the first page and hides leftover
 * elements. Clicking a non-blank element opens the item popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Resources_menu_manager : MonoBehaviour {
		
	public GameObject tag_item_light;
	public GameObject tag_item_dark;

	public GameObject tag_material_light;
	public GameObject tag_material_dark;

	public GameObject tag_totem_light;
	public GameObject tag_totem_dark;

	public GameObject btn_totem_forge;
	public GameObject Scroll_List;

	Scroll_List_controller scroll_ctl;

	private RectTransform grid_root_rect;

	private int element_count;
	private int element_in_one_page;

	Scroll_list_element_container element_container;
	GameObject item_element;

	List<int> index_list = new List<int>();

	/// <summary>
	/// Not reset in OnEnable, so the last chosen tab stays selected when the menu reopens.
	/// </summary>
	Define.Item_class current_item_class = Define.Item_class.Materials;

	void OnEnable() {
		Define.item_element_list.SetActive(true);
		Define.item_element_list.transform.SetParent (Scroll_List.transform);
		// Fixed width of 367; height 0 here.
		Define.item_element_list.GetComponent<RectTransform> ().sizeDelta = Common.set_v2 (367, 0);
		element_container = Define.item_element_container;
		scroll_ctl = Scroll_List.GetComponent<Scroll_List_controller> ();
		grid_root_rect = Define.item_element_list.GetComponent<RectTransform> ();
		reset_scroll_list_and_btn ();
	}

	private void reset_scroll_list_and_btn() {
		switch (current_item_class) {
		case Define.Item_class.Materials:
			scroll_ctl.init (get_material_count (), Define.item_element_list);
			set_material_tag (true);
			set_item_tag (false);
			set_totem_tag (false);
			break;
		case Define.Item_class.Use_Items:
			scroll_ctl.init (get_item_count (), Define.item_element_list);
			set_material_tag (false);
			set_item_tag (true);
			set_totem_tag (false);
			break;
		case Define.Item_class.Totems:
			scroll_ctl.init (get_totem_count (), Define.item_element_list);
			set_material_tag (false);
			set_item_tag (false);
			set_totem_tag (true);
			break;
		}
		// The controller's element count can exceed index_list.Count; the extra elements are shown
		// blank.
		element_count = scroll_ctl.get_element_count ();
		element_in_one_page = scroll_ctl.get_element_in_one_page ();
		StartCoroutine (fill_grid ());
	}

	private void set_material_tag(bool state) {
		tag_material_light.SetActive (state);
		tag_material_dark.SetActive (!state);
	}

	private void set_item_tag(bool state) {
		tag_item_light.SetActive (state);
		tag_item_dark.SetActive (!state);
	}

	private void set_totem_tag(bool state) {
		tag_totem_light.SetActive (state);
		tag_totem_dark.SetActive (!state);
	}

	/// <summary>
	/// Indexes start at 1, so entry 0 is never listed.
	/// </summary>
	private int get_item_count() {
		index_list.Clear ();
		for (int i = 1; i < Define.item_count; ++i) {
			if (Game_Data.warehouse_stock.items [i] > 0) {
				index_list.Add (i);
			}
		}
		return index_list.Count;
	}

	private int get_material_count() {
		index_list.Clear ();
		for (int i = 1; i < Define.material_count; ++i) {
			if (Game_Data.warehouse_stock.materials [i] > 0) {
				index_list.Add (i);
			}
		}
		return index_list.Count;
	}

	private int get_totem_count() {
		index_list.Clear ();
		for (int i = 1; i < Define.totem_count; ++i) {
			if (Game_Data.warehouse_stock.totems [i] > 0) {
				index_list.Add (i);
			}
			
		}
		return index_list.Count;
	}

	private IEnumerator fill_grid() {
		Transform grid_root_trans = Define.item_element_list.transform;
		for (int i = 0; i < element_count; i++) {
			// If another submenu becomes current while this coroutine spans frames, i is pushed
			// past element_count and filling stops.
			if (UI_Root_manager.get_current_ui () == Define.UI_submenu.Resources_Menu) {
				// The pool is shared through Define.item_element_container and only grows when
				// this tab needs more elements than it holds.
				if (element_container.element_list.Count <= i) {
					if (item_element == null) {
						item_element = Resources.Load ("Prefabs/UI/item_element") as GameObject;
					}
					element_container.element_list.Add (GameObject.Instantiate (item_element));
					int element_index = element_container.element_list.Count - 1;
					Common.setButtonEventListener (element_container.element_list [element_index]);
					element_container.element_list [element_index].transform.SetParent (grid_root_trans);
					element_container.item_element_ctl.Add (element_container.element_list [element_index].GetComponent<Scroll_list_element_Item> ());
				}
				element_container.element_list [i].SetActive (true);
				//图标预加载，对物品数组进行判断，遇见空位跳过
				MyButton.Get (element_container.element_list [i]).onClick = btn_click;
				if (i < index_list.Count) {
					switch(current_item_class) {
					case Define.Item_class.Materials:
						element_container.item_element_ctl [i].set_and_refresh_element (Define.Item_class.Materials, index_list [i]);
						break;
					case Define.Item_class.Use_Items:
						element_container.item_element_ctl [i].set_and_refresh_element (Define.Item_class.Use_Items, index_list [i]);
						break;
					case Define.Item_class.Totems:
						element_container.item_element_ctl [i].set_and_refresh_element (Define.Item_class.Totems, index_list [i]);
						break;
					}
				} else {
					element_container.item_element_ctl [i].set_and_refresh_element ();
				}
			} else {
				i = 10000000;
			}
			// With element_in_one_page 12, elements 0 to 12 are filled in the first frame and each
			// later one waits a frame.
			if (i > element_in_one_page) {
				yield return 1;
			} 
		}
		// Hides pooled elements beyond this tab's count, from the end down; leaving the menu stops
		// it with i = -1.
		for (int i = element_container.element_list.Count - 1; i >= element_count; i--) {
			if (UI_Root_manager.get_current_ui () == Define.UI_submenu.Resources_Menu) {
				element_container.element_list [i].SetActive (false);
			} else {
				i = -1;
			}
		}
		yield return 1;
	}

	/// <summary>
	/// Ignores clicks while a request is pending, when this menu is not current, or on blank
	/// elements.
	/// </summary>
	private void btn_click(GameObject btn_obj) {
		if (!Define.has_call_back) {
			return;
		}
		if (UI_Root_manager.get_current_ui () != Define.UI_submenu.Resources_Menu) {
			return;
		}
		Scroll_list_element_Item info = btn_obj.GetComponent<Scroll_list_element_Item>();
		if (info.is_element_blank ()) {
			return;
		}
		Define.Item_class type = info.get_item_class ();
		int item_index = info.get_item_index ();
		Warehouse_item_popmenu tip_manager = Define.UI_Root_mngr.open_popmenu_and_get_manager<Warehouse_item_popmenu> (Define.UI_popmenu.Warehouse_Item_Popmenu, true);
		tip_manager.init (type, item_index);
	}

	public void tag_switch_to_item() {
		current_item_class = Define.Item_class.Use_Items;
		btn_totem_forge.SetActive(false);
		reset_scroll_list_and_btn ();
	}

	public void tag_switch_to_material() {
		current_item_class = Define.Item_class.Materials;
		btn_totem_forge.SetActive(false);
		reset_scroll_list_and_btn ();
	}

	public void tag_switch_to_totem() {
		current_item_class = Define.Item_class.Totems;
		// The forge button is shown only on the totem tab.
		btn_totem_forge.SetActive(true);
		reset_scroll_list_and_btn ();
	}

	public void back_to_op_menu() {
		// Leaving is blocked while a request is pending.
		if (!Define.has_call_back) {
			return;
		}
		Define.UI_Root_mngr.switch_to_submenu (Define.UI_submenu.Op_Menu, true, true);
	}

	public void switch_to_totem_menu() {
		if (!Define.has_call_back) {
			return;
		}
		Define.UI_Root_mngr.switch_to_submenu (Define.UI_submenu.Totem_Menu, false, false);
	}
}
