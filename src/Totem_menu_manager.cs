/*
 * Drives the totem menu, which lists warehouse totems in a shared scroll grid and lets the player
 * put three totems of one level into a forge to get one totem of the next level. OnEnable borrows
 * the shared item list and container from Define, enters forge mode and sorts by level. Each state
 * change follows the same order: update the forge fields, rebuild index_list through
 * reset_scroll_list, then redraw the input slots and output icon through reset_forge. While
 * forging, totem_remain is a working copy of the warehouse counts, so the warehouse itself changes
 * only when a forge is accepted.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Totem_menu_manager : MonoBehaviour {

	public GameObject btn_forge_obj;											// 锻造按钮
	public GameObject btn_accept_obj;											// 接受按钮 - 可用
	public GameObject btn_accept_block_obj;										// 接受按钮 - 不可用
	public GameObject Scroll_List;												// 物品列表ScollRect对象
	public Image forge_out_totem_img;											// 锻造输出图标
	public GameObject arrow_obj;												// 指向输出物品图标的箭头
	public GameObject forge_shadow;												// 锻造物品层
	public GameObject sort_by_level_light;										// 按等级排序亮按钮
	public GameObject sort_by_level_dark;										// 按等级排序暗按钮
	public GameObject sort_by_class_light;										// 按职业排序亮按钮
	public GameObject sort_by_class_dark;										// 按职业排序暗按钮

	public List<Image> in_forge_totem_img_list = new List<Image>();				// 锻造输入图标
	
	private Scroll_List_controller	scroll_ctl;
	private RectTransform 			grid_root_rect;
	private int 					element_count;
	private int 					element_in_one_page;
	private Scroll_list_element_container element_container;
	private List<int> 				index_list = new List<int>();
	private Sort_mode				sort_mode = Sort_mode.by_level;
	private bool 					is_forge = false;							// 合成状态
	/// <summary>
	/// Copy of the warehouse totem counts used while forging. It is decremented as totems enter the
	/// forge, so a totem with one copy drops out of the list once placed.
	/// </summary>
	private int[]					totem_remain;
	/// <summary>
	/// Three forge slots holding totem keys, where 0 marks an empty slot.
	/// </summary>
	private int[]					in_forge_totem;								// 正在合成的图腾
	private int 					into_forge_totem_count;						// 合成图腾数目
	/// <summary>
	/// Level of the totems in the forge, or -1 when it is empty; the output is this level plus one.
	/// </summary>
	private int						forge_totem_level;							// 合成图腾等级
	/// <summary>
	/// True when the three inputs are not all the same key, so the output class is picked at
	/// random.
	/// </summary>
	private bool					is_random_result;							// 是否随机出图腾
	private GameObject				item_element;

	private enum Sort_mode {
		by_class,
		by_level,
	}

	void OnEnable() {
		Define.item_element_list.SetActive(true);
		// Reparenting on each enable puts the shared list object under this menu's scroll view
		// before the grid is filled.
		Define.item_element_list.transform.SetParent(Scroll_List.transform);
		Define.item_element_list.GetComponent<RectTransform>().sizeDelta = Common.set_v2(274f, 0f);
		element_container = Define.item_element_container;
		scroll_ctl = Scroll_List.GetComponent<Scroll_List_controller>();
		grid_root_rect = Define.item_element_list.GetComponent<RectTransform>();
		
		// Forge mode and its data are set before the sort switch, because the sort switch rebuilds
		// the list and the filter reads is_forge and totem_remain.
		is_forge = true;
		set_forge_use_data();
		switch_sort_mode_to_by_level();

	}

	private void reset_scroll_list(bool need_pop_out = true) {
		scroll_ctl.init(get_totem_count(), Define.item_element_list, need_pop_out);
		element_count = scroll_ctl.get_element_count();
		element_in_one_page = scroll_ctl.get_element_in_one_page();
		// The grid is filled by a coroutine using element_count, so the scroll controller must be
		// initialised first.
		StartCoroutine(fill_grid());
	}
	
	/// <summary>
	/// Rebuilds index_list for the current sort mode and returns its length. Classes run from 1
	/// through totem_class_count, as in the equip and merge menus, so class 0 is never listed;
	/// levels run from 1 through Max_totem_level inclusive.
	/// </summary>
	private int get_totem_count() {
		index_list.Clear();
		switch (sort_mode) {
		case Sort_mode.by_class:
			for (int c=1; c<=Define.totem_class_count; c++) {
				for (int l=1; l<=Define.Max_totem_level; l++) {
					int index = Base_Data.get_totem_index_by_class_and_level(c, l);
					try_to_add_totem_to_index_list(index);
				}
			}
			break;
		case Sort_mode.by_level:
			for (int l=1; l<=Define.Max_totem_level; l++) {
				for (int c=1; c<=Define.totem_class_count; c++) {
					int index = Base_Data.get_totem_index_by_class_and_level(c, l);
					try_to_add_totem_to_index_list(index);
				}
			}
			break;
		}

		return index_list.Count;
	}

	/// <summary>
	/// In forge mode a totem is listed when copies remain, it is below the top level, and either
	/// the forge is empty or it matches forge_totem_level. For example, after a level 2 totem is
	/// placed, only level 2 totems stay listed. Outside forge mode, any totem in warehouse stock is
	/// listed.
	/// </summary>
	private void try_to_add_totem_to_index_list(int totem_key) {

		if (is_forge) {
			int level = Base_Data.totem[totem_key].totem_level;
			if (totem_remain[totem_key] > 0 && level < Define.Max_totem_level) {
				if (into_forge_totem_count <= 0 || level == forge_totem_level) {
					index_list.Add(totem_key);
				}
			}

		} else {
			if (Game_Data.warehouse_stock.totems[totem_key] > 0) {
				index_list.Add(totem_key);
			}
		}
	}

	/// <summary>
	/// Makes element_count grid cells match index_list. Cells are created from the prefab when the
	/// pool is short, each gets btn_click, and cells past index_list.Count are shown blank. Surplus
	/// pooled cells are then hidden from the end, one per frame. Both loops stop once another menu
	/// becomes current.
	/// </summary>
	private IEnumerator fill_grid() {

		Transform grid_root_trans = Define.item_element_list.transform;
		for (int i=0; i<element_count; i++) {

			if (UI_Root_manager.get_current_ui() == Define.UI_submenu.Totem_Menu) {
				if (element_container.element_list.Count <= i) {
					if (item_element == null) {
						item_element = Resources.Load("Prefabs/UI/item_element") as GameObject;
					}
					element_container.element_list.Add(Instantiate(item_element) as GameObject);
					int element_index = element_container.element_list.Count-1;
					Common.setButtonEventListener(element_container.element_list[element_index]);
					element_container.element_list[element_index].transform.SetParent(grid_root_trans);
					element_container.item_element_ctl.Add(element_container.element_list[element_index].GetComponent<Scroll_list_element_Item>());
				}
				element_container.element_list[i].SetActive(true);
				MyButton.Get(element_container.element_list[i]).onClick -= btn_click;
				// Assigning with = drops any handler left on a pooled cell, so only btn_click
				// runs.
				MyButton.Get(element_container.element_list[i]).onClick = btn_click;
				if (i < index_list.Count) {
					element_container.item_element_ctl[i].set_and_refresh_element(Define.Item_class.Totems, index_list[i]);
				} else {
					element_container.item_element_ctl[i].set_and_refresh_element();
				}
			} else {
				// Pushing i past element_count ends the loop once the player has left this menu.
				i = 10000000;
			}
		}
		for (int i=element_container.element_list.Count-1; i>=element_count; i--) {
			if (UI_Root_manager.get_current_ui() == Define.UI_submenu.Totem_Menu) {
				element_container.element_list[i].SetActive(false);
			} else {
				i = -1;
			}
			yield return 1;
		}
		yield return 1;
	}
	
	/// <summary>
	/// The shadow layer is shown when not forging. Slots show blank or their totem icon, and the
	/// output stays blank until three totems are in.
	/// </summary>
	private void reset_forge() {
		forge_shadow.SetActive(!is_forge);
		for (int i=0; i<3; i++) {
			if (!is_forge || in_forge_totem[i] == 0) {
				in_forge_totem_img_list[i].sprite = Preload.getInstance().get_item_ui_element_sprite("item_blank");
			} else {
				int index = Base_Data.totem[in_forge_totem[i]].icon_index;
				in_forge_totem_img_list[i].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, index);
			}
		}
		if (!is_forge || into_forge_totem_count < 3) {
			forge_out_totem_img.sprite = Preload.getInstance().get_item_ui_element_sprite("item_blank");
		} else {
			if (is_random_result) {
				// Mixed inputs show a generic random icon for the next level, for example random_3
				// when forging level 2 totems.
				forge_out_totem_img.sprite = Preload.getInstance().get_item_ui_element_sprite("random_" + (forge_totem_level+1).ToString());
			} else {
				// The inputs are all one key here, so slot 0 gives the class of the certain
				// result.
				int class_ = Base_Data.totem[in_forge_totem[0]].totem_class;
				int key = Base_Data.get_totem_index_by_class_and_level(class_, forge_totem_level+1);
				
				int index = Base_Data.totem[key].icon_index;
				forge_out_totem_img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, index);
			}
		}
	}

	/// <summary>
	/// Ignored while a request is pending, when another menu is current, when the forge is full, or
	/// on a blank cell. Otherwise the clicked totem is added and the list is rebuilt, which also
	/// filters it to the forge level.
	/// </summary>
	private void btn_click(GameObject btn_obj) {
		if (!Define.has_call_back) {
			return;
		}
		if (UI_Root_manager.get_current_ui() != Define.UI_submenu.Totem_Menu) {
			return;
		}

		if (into_forge_totem_count >= 3) {
			return;
		}
		Scroll_list_element_Item element_item = btn_obj.GetComponent<Scroll_list_element_Item>();
		if (element_item.is_element_blank()) {
			return;
		}
		Define.Item_class item_class = element_item.get_item_class();
		int item_index = element_item.get_item_index();

		if (is_forge) {
			add_totem_to_forge(item_index);
			reset_scroll_list(false);
			reset_forge();
		}
	}

	/// <summary>
	/// Fills the first empty slot; inputs at the top level are ignored. After the third input the
	/// accept button is enabled and is_random_result is set: keys 5, 5, 5 give a fixed result,
	/// while keys 5, 5, 8 give a random one.
	/// </summary>
	private void add_totem_to_forge(int totem_index) {
		int lvl = Base_Data.totem[totem_index].totem_level;
		if (lvl < Define.Max_totem_level) {
			forge_totem_level = lvl;
			totem_remain[totem_index]--;
			into_forge_totem_count++;
			for (int i=0; i<3; i++) {
				if (in_forge_totem[i] == 0) {
	                in_forge_totem[i] = totem_index;
					break;
				}
			}
	        
	        if (into_forge_totem_count >= 3) {
				if (in_forge_totem[0] == in_forge_totem[1] && in_forge_totem[0] == in_forge_totem[2]) {
					is_random_result = false;
				} else {
					is_random_result = true;
				}
				set_forge_btn_state(true);
			}
		}
	}
	
	/// <summary>
	/// Returns the slot's totem to totem_remain and clears the slot. Emptying the forge resets
	/// forge_totem_level to -1, so any level can be listed again. The accept button is turned off
	/// whenever fewer than three remain, even if the slot was already empty.
	/// </summary>
	public void remove_totem_from_forge(int forge_index) {
		if (!Define.has_call_back) {
			return;
		}
		if (!is_forge) {
			return;
		}
		
		if (in_forge_totem[forge_index] != 0) {
			into_forge_totem_count--;
			totem_remain[in_forge_totem[forge_index]]++;
			if (into_forge_totem_count <= 0) {
				forge_totem_level = -1;
			}
			in_forge_totem[forge_index] = 0;
			
			reset_scroll_list(false);
			reset_forge();
		}
		
		if (into_forge_totem_count < 3) {
			set_forge_btn_state(false);
		}
	}
	
	private void set_forge_btn_state(bool state) {
		btn_accept_obj.SetActive(state);
		btn_accept_block_obj.SetActive(!state);
	}
	
	public void back_to_warehouse_menu() {
		if (!Define.has_call_back) {
			return;
		}
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Resources_Menu, false, false);
	}

	/// <summary>
	/// From forge mode this drops to the plain warehouse listing; nothing is returned to stock,
	/// because forge inputs only lived in totem_remain. Otherwise it goes back to the resources
	/// menu.
	/// </summary>
	public void back_to_higher_menu() {
		if (!Define.has_call_back) {
			return;
		}
		if (is_forge) {
			is_forge = false;
			btn_forge_obj.SetActive(true);
			btn_accept_obj.SetActive(false);
			btn_accept_block_obj.SetActive(false);
			reset_scroll_list();
			reset_forge();
		} else {
			Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Resources_Menu, false, false);
		}
	}

	public void switch_to_forge_mode() {
		if (!Define.has_call_back) {
			return;
		}
		is_forge = true;
		set_forge_use_data();
		reset_scroll_list();
		reset_forge();
	}

	/// <summary>
	/// ToArray gives a fresh array, so changes during forging leave warehouse_stock untouched until
	/// accept.
	/// </summary>
	private void set_forge_use_data() {
		totem_remain = Game_Data.warehouse_stock.totems.ToArray();
		set_forge_btn_state(false);
		btn_forge_obj.SetActive(false);
		in_forge_totem = new int[3];
		into_forge_totem_count = 0;
		forge_totem_level = -1;
	}

	public void switch_sort_mode_to_by_class() {
		sort_mode = Sort_mode.by_class;
		sort_by_class_light.SetActive(true);
		sort_by_class_dark.SetActive(false);
		sort_by_level_light.SetActive(false);
		sort_by_level_dark.SetActive(true);
		reset_scroll_list();
		reset_forge();
	}

	public void switch_sort_mode_to_by_level() {
		sort_mode = Sort_mode.by_level;
		sort_by_class_light.SetActive(false);
		sort_by_class_dark.SetActive(true);
		sort_by_level_light.SetActive(true);
		sort_by_level_dark.SetActive(false);
		reset_scroll_list();
		reset_forge();
	}

	/// <summary>
	/// Picks one of the three slots at random (Random.Range with ints excludes 3) and makes a totem
	/// of its class one level up. With classes 2, 2 and 4 at level 1, the result is a level 2 class
	/// 2 totem two times in three. The inputs are taken from the warehouse here; totem_remain
	/// already lost them when they were placed, so only the new totem is added to it.
	/// </summary>
	public void accept_and_begin_to_forge() {
		int class_ = Base_Data.totem[in_forge_totem[Random.Range(0, 3)]].totem_class;
		int key = Base_Data.get_totem_index_by_class_and_level(class_, forge_totem_level+1);
		Game_Data.warehouse_stock.totems[key]++;
		totem_remain[key]++;

		for (int i=0; i<3; i++) {
			Game_Data.warehouse_stock.totems[in_forge_totem[i]]--;
			in_forge_totem[i] = 0;
		}
		set_forge_btn_state(false);
		into_forge_totem_count = 0;
		forge_totem_level = -1;

		reset_scroll_list();
		reset_forge();
	}

}
