/*
 * Lets the player trade warehouse materials for faith. OnEnable hides the cached grid items,
 * empties the four selection slots and starts init, which rebuilds the grid from materials with
 * positive stock and reuses item objects cached by material id. Clicking a grid item opens a
 * quantity popup, and its confirm callback moves the chosen count into one of four slots and adds
 * faith_rate × count to paytax_back_gold. Clicking a slot returns its count to the grid item and
 * compacts the slots. Paying asks for confirmation, sends the slot ids and counts to the server
 * and, on reply, deducts stock, adds faith and empties the slots, with Define.has_call_back
 * blocking overlapping requests.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PayTax_menu_manager : MonoBehaviour {
	public RectTransform grid_rect;
	public RectTransform mask_rect;

	public GameObject bottom_arrow;
	/// <summary>
	/// Four slot objects, indexed in step with select_id.
	/// </summary>
	public List<GameObject> selectObjList = new List<GameObject>(); //选择的物品list
	/// <summary>
	/// Shown only while all four slots are empty (see check_btn_mask).
	/// </summary>
	public GameObject BtnMask;      //遮罩判断

	public Text currentText;
	public Text totalText;
	public Text current_pay_Text;

	private GameObject paytax_element;
	/// <summary>
	/// Running faith total of all slots: each unit moved into a slot adds its material's
	/// faith_rate, and each unit taken back subtracts it.
	/// </summary>
	private int paytax_back_gold = 0;
	private Scroll_list_element_container element_container;
	/// <summary>
	/// Grid item per material id; kept across enables and destroyed only when a payment leaves that
	/// item at zero.
	/// </summary>
	private Dictionary<int, GameObject> item_List = new Dictionary<int, GameObject>();
	/// <summary>
	/// Material id per slot, 0 meaning empty; reset_select_icon keeps the filled slots packed at
	/// the front.
	/// </summary>
	private int[] select_id = new int[4];
	private List<int> index_list = new List<int>();
	private int current_select_id;
	private int current_total_count;
	private GameObject current_select_obj;
	/// <summary>
	/// Grid item whose quantity popup is open; tip_sure_callback applies the confirmed count to it.
	/// </summary>
	private paytax_item current_click_item;

	void OnEnable() {
		//item全部隐藏
		foreach (int key in item_List.Keys) {
			// Hidden first, so only materials still in stock are shown again by init.
			item_List [key].SetActive (false);
		}
		for (int i = 0; i < 4; i++) {
			if (select_id [i] != 0) {
				select_id [i] = 0;
				selectObjList [i].SetActive (false);
			}
		}

		paytax_back_gold = 0;
		current_pay_Text.text = "0";
		StartCoroutine (init ());
	}

	IEnumerator init() {
		get_material_count ();
		// Rows of four, rounded up: 9 materials give (9 + 3) / 4 = 3 rows, which change_grid_size
		// then raises to its minimum of 4.
		change_grid_size ((index_list.Count + 3) / 4);
		totalText.text = Common.convert_int_to_string (Game_Data.tribe.faith);
		for (int i = 0; i < index_list.Count; i++) {
			int id = index_list [i];
			int count = Game_Data.warehouse_stock.materials [id];
			if (count > 0) {
				if (!item_List.ContainsKey (id)) {
					if (paytax_element == null) {
						// The prefab is loaded on first use and kept for later items.
						paytax_element = Resources.Load ("Prefabs/UI/paytax_element") as GameObject;
					}
					GameObject item = GameObject.Instantiate (paytax_element);
					item.transform.SetParent (grid_rect);
					paytax_item info = item.GetComponent<paytax_item> ();
					info.countText.text = "" + count;
					info.id = id;
					info.count = count;
					info.iconImg.sprite = Preload.getInstance ().getIconSpriteByIndext (Define.IconType.ICON_MATERIAL, Base_Data.material [id].icon_index);
					info.SelectObj.SetActive (false);
					Common.setButtonEventListener (item);
					//事件绑定
					MyButton.Get (item).onClick = btn_item_click;
					item_List.Add (id, item);
				} else {
					// A cached item is shown again with its selection mark cleared and its count
					// reset to current stock.
					GameObject item = item_List [id];
					item.SetActive (true);
					paytax_item info = item.GetComponent<paytax_item> ();
					info.SelectObj.SetActive (false);
					info.countText.text = "" + count;
					info.count = count;
				}
			}
		}
		check_btn_mask();
		yield return null;
	}

	void btn_item_click(GameObject go) {
		paytax_item info = go.GetComponent<paytax_item> ();
		current_click_item = info;
		// Because slots are kept packed, a nonzero fourth id means all four are taken; only a
		// material not already in a slot is then refused.
		if (info.id != select_id [0] && info.id != select_id [1] && info.id != select_id [2] && info.id != select_id [3] && select_id [3] != 0) {
			string tipMsg = Language_manager.get_value (Define.string_type.Tip, "paytax_full");
			Common.tip (tipMsg);
			return;
		}
		// An item whose whole count is already in a slot opens no popup.
		if (info.count > 0) {
			tip_pop (info.id, info.count);
		}

	}

	void btn_select_item_click(GameObject go) {
		paytax_item info = go.GetComponent<paytax_item> ();
		// The grid item of the same material gets the slot's count back.
		GameObject backon = item_List [info.id];
		paytax_item backoninfo = backon.GetComponent<paytax_item> ();
		backoninfo.SelectObj.SetActive (false);
		backoninfo.count = backoninfo.count + info.count;                //item list还原  
		backoninfo.countText.text = "" + backoninfo.count;
		// For faith_rate 5 and 3 units returned, the total drops by 15.
		paytax_back_gold -= Base_Data.material[backoninfo.id].faith_rate * info.count;
		info.count = 0;
		info.countText.text = "" + info.count;
		// Count was just set to 0, so the slot is always emptied whole.
		if (info.count <= 0) {
			for (int i = 0; i < 4; i++) {
				if (go == selectObjList[i]) {
					selectObjList [i].SetActive (false);
					select_id [i] = 0;
					break;
				}
			}
			// Packs the remaining slots forward so no gap is left before a filled slot.
			reset_select_icon ();
		}
		check_btn_mask ();
		current_pay_Text.text = paytax_back_gold.ToString ();
	}

	void tip_pop(int _id, int _total_count) {
		paytax_item_popmenu_manager tip_manager = Define.UI_Root_mngr.open_popmenu_and_get_manager<paytax_item_popmenu_manager> (Define.UI_popmenu.paytax_item_popmenu, true);
		string materialName = Language_manager.get_value (Define.string_type.Item, "name_" + Base_Data.material [_id].name_key);
		int material_back_faith = Base_Data.material[_id].faith_rate;
		tip_manager.init (materialName, _total_count, material_back_faith);
		// Removing before adding leaves one subscription when the popup manager is reused.
		tip_manager.OnSure -= tip_sure_callback;
		tip_manager.OnSure += tip_sure_callback;
	}

	/// <summary>
	/// count is the amount confirmed in the popup. If the clicked material already has a slot, the
	/// count is added there; otherwise first stays true and the first empty slot takes it. Example:
	/// select_id [7,0,0,0] and id 3 clicked: no slot matches, so slot 1 gets id 3.
	/// </summary>
	void tip_sure_callback(int count)
	{
		paytax_item info = current_click_item;
		bool first = false;
		for (int i = 0; i < 4; i++) {
			if (info.id == select_id [i]) {
				if (count > 0) {
					paytax_item selectInfo = selectObjList [i].GetComponent<paytax_item> ();
					info.count -= count;
					info.countText.text = "" + info.count;
					selectInfo.count += count;
					selectInfo.countText.text = "" + selectInfo.count;
					paytax_back_gold = paytax_back_gold + Base_Data.material [info.id].faith_rate * count;
					// The grid item is marked once all of its stock has moved into the slot.
					if (info.count <= 0) {
						info.SelectObj.SetActive (true);
					} 
				}else{
					info.SelectObj.SetActive (true);
				}
				first = false;
				break;
			} else {
				first = true;
			}
		}
		if (first) {
			for (int i = 0; i < 4; i++) {
				if (select_id [i] == 0) {
					select_id [i] = info.id;
					paytax_item selectInfo = selectObjList [i].GetComponent<paytax_item> ();
					// Cleared because the slot object may still hold a count from earlier use.
					selectInfo.count = 0;
					selectObjList [i].SetActive (true);
					selectInfo.id = info.id;
					info.count -= count;
					info.countText.text = "" + info.count;
					selectInfo.count += count;
					paytax_back_gold = paytax_back_gold + Base_Data.material [info.id].faith_rate * count;
					selectInfo.countText.text = "" + selectInfo.count;
					selectInfo.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MATERIAL, Base_Data.material [info.id].icon_index);
					Common.setButtonEventListener(selectObjList [i]);
					MyButton.Get (selectObjList [i]).onClick = btn_select_item_click;
					if (info.count <= 0) {
						info.SelectObj.SetActive (true);
					} 
					break;
				}
			}
		}
		current_pay_Text.text = paytax_back_gold.ToString();
		check_btn_mask ();
	}
		
	/// <summary>
	/// Packs filled slots to the front in their order, moving ids, counts, icons and ids on the
	/// items. Example: select_id [4,0,9,0] becomes [4,9,0,0], and slot 1 takes slot 2's count.
	/// </summary>
	void reset_select_icon() {
		int[] id_array = new int[4];
		int[] count_array = new int[4];
		int currentCount = 0;
		for (int i = 0; i < 4; i++) {
			if (select_id [i] != 0) {
				id_array [currentCount] = select_id [i];
				paytax_item backInfo = selectObjList [i].GetComponent<paytax_item> ();
				count_array [currentCount] = backInfo.count;
				currentCount++;
			}
		}
		for (int i = 0; i < 4; i++) {
			select_id [i] = id_array [i];
			if (select_id [i] == 0) {
				selectObjList[i].gameObject.SetActive (false);
			} else {
				selectObjList[i].SetActive (true);
				paytax_item selectInfo = selectObjList [i].GetComponent<paytax_item> ();
				selectInfo.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MATERIAL, Base_Data.material [select_id [i]].icon_index);
				selectInfo.count = count_array [i];
				selectInfo.countText.text = "" + selectInfo.count;
				selectInfo.id = select_id [i];
			}
		}
	}

	/// <summary>
	/// Does nothing while a request is pending; otherwise empties the slots and returns to the Gods
	/// menu.
	/// </summary>
	public void back() {
		if(!Define.has_call_back){
			return;
		}
		cancle_payTax ();
		Define.UI_Root_mngr.switch_to_submenu (Define.UI_submenu.Gods_Menu, false, false);
	}

	/// <summary>
	/// Only slot state is cleared here; grid counts and the faith total are reset by the next
	/// OnEnable.
	/// </summary>
	private void cancle_payTax(){
		for (int i = 0; i < 4; i++) {
			if (select_id [i] != 0) {
				select_id [i] = 0;
				paytax_item selectInfo = selectObjList [i].GetComponent<paytax_item> ();
				selectInfo.count = 0;
				selectObjList [i].SetActive (false);
				selectInfo.id = 0;
			}
		}
	}


	/// <summary>
	/// Shows the faith total in a confirmation popup; its confirm button leads to sure_payTax.
	/// </summary>
	public void pay_tax() {
		Tip_popmenu tip = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu,true);
		string title = Language_manager.get_value(Define.string_type.Ui, "tip_paytax_title");
		string msg1 = Language_manager.get_value(Define.string_type.Tip, "paytax_get1");
		string msg2 = Language_manager.get_value(Define.string_type.Tip, "paytax_get2");
		string msg = msg1 + paytax_back_gold + msg2;
		tip.init (title, msg);
		tip.sure_click = sure_payTax;
	}


	void sure_payTax() {
		apply_to_paytax ();
	}

	void apply_to_paytax() {
		if (!Define.has_call_back) {
			// While a request is pending, the payment is retried every 0.1 seconds until it can be
			// sent.
			Invoke ("delay_apply_paytax", 0.1f);
			return;
		}
		delay_apply_paytax ();
	}

	void delay_apply_paytax(){
		if (!Define.has_call_back) {
			// Cancelling before rescheduling keeps at most one retry queued.
			CancelInvoke ("delay_apply_paytax");
			Invoke ("delay_apply_paytax", 0.1f);
			return;
		}
		// Builds "id_count" pairs joined by '|': slots with 10 of id 4 and 2 of id 9 give
		// "4_10|9_2". Empty and zero-count slots are left out, and nothing is sent if none remain.
		string ResourcesIds = string.Empty;
		int currentCount = 0;
		for (int i = 0; i < 4; i++) {
			if (select_id [i] != 0) {
				paytax_item selectInfo = selectObjList [i].GetComponent<paytax_item> ();
				if (selectInfo.count > 0) {
					if (currentCount == 0) {
						ResourcesIds +=  select_id [i] + "_" + selectInfo.count;
					}else{
						ResourcesIds += "|" + select_id [i] + "_" + selectInfo.count;
					}
					currentCount++;
				}
			}
		}
		if (ResourcesIds.Equals (string.Empty)) {
			return;
		}

		ActionParam parm = new ActionParam ();
		parm ["ResourcesIds"] = ResourcesIds;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send(1065, ResourcesExchangeFaithCallClick, parm, true);
		// Blocks further requests until ResourcesExchangeFaithCallClick runs and stops the timeout
		// timer.
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}

	/// <summary>
	/// Deducts each slot's count from warehouse stock, removes grid items whose count reached zero,
	/// adds the faith total, resets the totals, records the daily task and resizes the grid without
	/// moving its scroll position.
	/// </summary>
	void ResourcesExchangeFaithCallClick(ActionResult actionResult){
		for (int i = 0; i < 4; i++) {
			if (select_id [i] != 0) {
				paytax_item info = item_List [select_id [i]].GetComponent<paytax_item> ();
				paytax_item backInfo = selectObjList [i].GetComponent<paytax_item> ();
				Game_Data.warehouse_stock.materials [select_id [i]] -= backInfo.count;
				if (info.count <= 0) {
					Destroy (item_List [select_id [i]]);
					item_List.Remove (select_id [i]);
				}
				select_id [i] = 0;
				selectObjList [i].SetActive (false);
			}
		}
		Define.UI_Root_mngr.add_faith (paytax_back_gold);
		paytax_back_gold = 0;
		current_pay_Text.text = "0";
		totalText.text = Common.convert_int_to_string (Game_Data.tribe.faith);
		check_btn_mask ();
		Game_Data.save_daliytask (Define.DaliyTaskType.kPayTax, 1);
		get_material_count ();
		change_grid_size ((index_list.Count + 3) / 4, false);
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
	}

	/// <summary>
	/// count is a row count, at least 4. Height is 88 per row plus 8 between rows: 4 rows give 88·4
	/// + 8·3 = 376. With restpos the grid's y is set to (mask height − grid height) / 2.
	/// </summary>
	void change_grid_size(int count, bool restpos = true) {
		if (count < 4) {
			count = 4;
		}
		grid_rect.sizeDelta = new Vector2 (364, 88 * count + 8 * (count - 1));
		if (restpos) {
			grid_rect.localPosition = new Vector2 (-6, (mask_rect.rect.height - grid_rect.rect.height) / 2);
		}
	}


	/// <summary>
	/// The bottom arrow is hidden once the grid's y exceeds (grid height − mask height) / 2.
	/// </summary>
	public void scroll_rect_value_changed() {
		bottom_arrow.SetActive (true);
		if (grid_rect.localPosition.y < (mask_rect.rect.height - grid_rect.rect.height) / 2) {
		}
		if (grid_rect.localPosition.y > (grid_rect.rect.height - mask_rect.rect.height) / 2) {
			bottom_arrow.SetActive (false);
		}
	}

	private void check_btn_mask() {
		bool result = true;
		for (int i = 0; i < 4; i++) {
			if (select_id [i] != 0) {
				result = false;
				break;
			}
		}
		BtnMask.SetActive(result);
	}

	/// <summary>
	/// Fills index_list in sort order from sort index 1 up to Define.material_count − 1, keeping
	/// only ids with positive stock.
	/// </summary>
	private int get_material_count() {
		index_list.Clear ();
		for (int i = 1; i < Define.material_count; ++i) {
			int id = Base_Data.get_material_index_by_sort_index (i);
			if (Game_Data.warehouse_stock.materials [id] > 0) {
				index_list.Add (id);
			}
		}
		return index_list.Count;
	}

	public void tip_click() {
		string msg = Language_manager.get_value (Define.string_type.Ui, "ui_xuanzewupin");
		Common.tip (msg);
	}
}
