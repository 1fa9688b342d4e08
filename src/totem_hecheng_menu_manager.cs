/*
 * Runs a synthesis screen where three totems from warehouse stock are combined by a server
 * request. Clicking a grid button shows that totem's details and a put-in control. putin_onclick
 * moves one copy into the first empty of three slots and, once all three are filled, previews the
 * result. hecheng opens a confirm popup whose callback sends request 1020. The reply plays an
 * animation, and when it ends reset_hecheng applies the result to stock and the grid.
 * Define.has_call_back is false from sending until the animation ends; back and hecheng do nothing
 * meanwhile, and delay_apply_totem waits.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class totem_hecheng_menu_manager : MonoBehaviour
{
	public RectTransform grid_rect; // used to change grid's size;
	public RectTransform mask_rect; // bounds of all bouns rect
	public GameObject bottom_arrow; // 增加如果高度超出则显示的向下动画效果
	public Image new_totem;
	public GameObject BtnMask;
	public UGUISpriteAnimation Anim;
	public GameObject putObj;
	public Image putIcon;
	public Text putName;
	public List<Image> selectList = new List<Image>();
	public List<Text> putinfo_list = new List<Text>();

	private GameObject totem_element = null;
	/// <summary>
	/// Totem keys in the three slots, with 0 meaning empty. reset_select_icon keeps the filled
	/// slots at the front.
	/// </summary>
	private int[] select_id = new int[3];
	/// <summary>
	/// Key of the grid button last clicked; putin_onclick puts this totem into a slot.
	/// </summary>
	private int totem_click_id = -1;
	/// <summary>
	/// Grid buttons by totem key. create_items fills this once, and later openings reuse the
	/// buttons through init.
	/// </summary>
	private Dictionary<int, GameObject> totem_List = new Dictionary<int, GameObject>();
	/// <summary>
	/// Key returned by the server for the new totem; reset_hecheng treats 0 as a failed synthesis.
	/// </summary>
	private int new_totem_id = 0;
	/// <summary>
	/// Level of the previewed result, which hecheng uses to pick the popup's count.
	/// </summary>
	private int new_totem_level = 0;
	private int m_nUseItemCount = 0;
	private string hecheng_back_result = string.Empty;

	void Awake()
	{
		Anim.gameObject.SetActive(false);
		// anim_end runs when the synthesis animation finishes and applies the server's result.
		Anim.OnEnd = anim_end;
		init_selectinfo();
	}

	void init_selectinfo()
	{
		putObj.SetActive(false);
		putIcon.gameObject.SetActive(false);
		for (int i = 0; i < 3; i++)
		{
			putinfo_list[i].text = string.Empty;
		}
		putName.text = string.Empty;
	}

	/// <summary>
	/// Fills the info panel with the totem's icon, name and up to three bonus lines, clearing the
	/// lines it does not use. The put-in control is hidden for max-level totems. It is also hidden
	/// when a slot is filled and the clicked totem's level differs from the first filled slot's, so
	/// all slots hold one level. Example: slot 0 holds a level-2 totem, so clicking a level-3 one
	/// hides the control.
	/// </summary>
	void show_selectinfo(int id)
	{// totem_item == id
		putIcon.gameObject.SetActive(true);
		Totem_Data temp_data = Base_Data.totem[id];
		putIcon.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[id].icon_index);
		putName.text = Language_manager.get_value(Define.string_type.Item, "name_" + Base_Data.totem[id].name_key);
		for (int i = 0; i < 3; i++)
		{
			if (i < temp_data.bouns.Count)
			{
				Totem_Bouns temp_bouns = temp_data.bouns[i];
				putinfo_list[i].text = string.Empty + Language_manager.get_value_with_inserted_parameter_value(Define.string_type.Item,
					"common_bouns_des_" + temp_bouns.bouns_type, temp_bouns.value.ToString());
			}
			else
			{
				putinfo_list[i].text = string.Empty;
			}
		}

		if (temp_data.totem_level == Define.Max_totem_level)
		{
			putObj.SetActive(false);
		}
		else
		{
			putObj.SetActive(true);
		}
		for (int i = 0; i < 3; i++)
		{
			if (select_id[i] != 0)
			{
				int select_class = Base_Data.totem[select_id[i]].totem_class;
				int select_level = Base_Data.totem[select_id[i]].totem_level;
				// Reads totem_List[totem_click_id] rather than id; every caller sets
				// totem_click_id to id before calling.
				totem_item ti = totem_List[totem_click_id].GetComponent<totem_item>();
				int this_level = Base_Data.totem[ti.id].totem_level;
				int this_class = Base_Data.totem[ti.id].totem_class;
				if (this_level != select_level || this_level == Define.Max_totem_level)
				{
					putObj.SetActive(false);
				}
				break;
			}
		}
	}

	void Start()
	{
		if (TutoralManager.getInstance().current_type == Define.Tutoral_Type.Totem_Tutoral)
		{
			ScrollRect scrollRect = mask_rect.GetComponent<ScrollRect>();
			scrollRect.enabled = false;
		}
	}

	/// <summary>
	/// Creates one button per class and level, with level in the outer loop, so Max_totem_level ×
	/// totem_class_count buttons in all. The prefab is loaded once and cached, and buttons with no
	/// stock are made but hidden. The whole loop runs before the single yield, so totem_List is
	/// already filled when StartCoroutine returns to OnEnable.
	/// </summary>
	IEnumerator create_items()
	// 创建所有的符印按钮，按照id排序，按照等级×id == 存储顺序
	{
		for (int j = 1; j <= Define.Max_totem_level; j++)
		{
			for (int i = 1; i <= Define.totem_class_count; i++)
			{
				int totem_key = Base_Data.get_totem_index_by_class_and_level(i, j);
				if (totem_element == null)
				{
					totem_element = Resources.Load("Prefabs/UI/totem_element") as GameObject;
				}
				GameObject item = Instantiate(totem_element) as GameObject;
				item.transform.SetParent(grid_rect);
				totem_item info = item.GetComponent<totem_item>();
				info.id = totem_key;
				// If a key repeats, the extra button is still created and parented to the grid,
				// but only the first button is kept in totem_List.
				if (!totem_List.ContainsKey(totem_key))
				{
					totem_List.Add(info.id, item);
				}
				info.mask.SetActive(false);
				int count = Game_Data.warehouse_stock.totems[totem_key];
				if (count > 0)
				{
					item.SetActive(true);
					info.tip.SetActive(Game_Data.warehouse_stock.totem_is_new[totem_key]);
					info.mask.SetActive(false);
					info.countText.text = string.Empty + count;
					info.count = count;
					info.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[totem_key].icon_index);
				}
				else
				{
					info.count = 0;
					item.SetActive(false);
				}
				int level = Base_Data.totem[info.id].totem_level;
				MyButton.Get(item).onClick = btn_item;
				Common.setButtonEventListener(item);
			}
		}
		int size_count = get_count();
		change_grid_size(size_count, true);
		yield return null;
	}

	void OnEnable()
	{
		// Clears the slots without restoring button counts. init and create_items rebuild every
		// count from stock, and stock still includes totems that sat in slots because only
		// reset_hecheng lowers it.
		for (int i = 0; i < 3; i++)
		{
			if (select_id[i] != 0)
			{
				select_id[i] = 0;
				selectList[i].gameObject.SetActive(false);
			}
		}
		new_totem_id = 0;
		new_totem.gameObject.SetActive(false);
		BtnMask.SetActive(true);
		if (totem_List.Count == 0)
		{
			StartCoroutine(create_items());
		}
		else
		{
			init();
		}
		// Selects the first key the dictionary enumerates that has stock, so the info panel is
		// never empty. btn_item2 does this without advancing the tutorial, unlike btn_item.
		foreach (int totem_key in totem_List.Keys)
		{
			int count = Game_Data.warehouse_stock.totems[totem_key];
			if (count > 0)
			{
				btn_item2(totem_List[totem_key]);
				break;
			}
		}

		Red_Dot.has_new_totem = false;
	}

	/// <summary>
	/// Refreshes the reused buttons from current stock. Buttons at zero are hidden; the others get
	/// their count, icon and new-item tip. The grid is then resized and repositioned.
	/// </summary>
	void init()
	{// reuse the same objs, and changed the some values
		foreach (int totem_key in totem_List.Keys)
		{
			int count = Game_Data.warehouse_stock.totems[totem_key];
			if (count <= 0)
			{
				if (totem_List.ContainsKey(totem_key))
				{
					totem_List[totem_key].SetActive(false);
				}
			}
			else
			{
				GameObject item = totem_List[totem_key];
				item.SetActive(true);
				totem_item info = item.GetComponent<totem_item>();
				info.tip.SetActive(Game_Data.warehouse_stock.totem_is_new[totem_key]);
				info.mask.SetActive(false);
				info.countText.text = string.Empty + count;
				info.count = count;
				info.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[totem_key].icon_index);
			}
		}
		change_grid_size(get_count(), true);

	}

	public void back()
	{
		if (!Define.has_call_back) { return; }
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Army_Menu, false, false);
	}

	public void hecheng()
	{
		if (!Define.has_call_back) { return; }
		totem_hecheng_popmenu_manager tip_manager = Define.UI_Root_mngr.open_popmenu_and_get_manager<totem_hecheng_popmenu_manager>(Define.UI_popmenu.totem_hecheng_popmenu, false);
		// Popup count by result level: 2 gives 100, 3 gives 90, 4 gives 60, 5 gives 40, and any
		// other level keeps 100.
		int result_totem_level = (int)new_totem_level;
		int Available_count = 100;
		if (result_totem_level == 2)
		{
			Available_count = 100;
		}
		if (result_totem_level == 3)
		{
			Available_count = 90;
		}
		if (result_totem_level == 4)
		{
			Available_count = 60;
		}
		if (result_totem_level == 5)
		{
			Available_count = 40;
		}
		tip_manager.init(Available_count);
		// Removing the handler before adding it keeps exactly one subscription even when the same
		// popup manager is returned on later openings.
		tip_manager.on_sure -= tip_sure_callback;
		tip_manager.on_sure += tip_sure_callback;
		TutoralManager.getInstance().Next(Define.Tutoral_Type.Totem_Tutoral);
	}

	void tip_sure_callback(int use_item_count)
	{
		m_nUseItemCount = use_item_count;
		delay_apply_totem();
	}

	/// <summary>
	/// While Define.has_call_back is false, this reschedules itself every 0.1 seconds, and
	/// CancelInvoke keeps only one pending call. Once free, it sends the three slot keys and the
	/// popup's item count, then clears has_call_back until anim_end sets it again.
	/// </summary>
	void delay_apply_totem()
	{
		if (!Define.has_call_back)
		{
			CancelInvoke("delay_apply_totem");
			Invoke("delay_apply_totem", 0.10f);
			return;
		}

		ActionParam ap = new ActionParam();
		int totemkey1 = select_id[0];
		int totemkey2 = select_id[1];
		int totemkey3 = select_id[2];
		ap["TotemKey1"] = totemkey1;
		ap["TotemKey2"] = totemkey2;
		ap["TotemKey3"] = totemkey3;
		ap["UseComposeStoneCount"] = m_nUseItemCount;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send(1020, ComposeTotemClickCallback, ap, true);
		TimeOutManager.getInstance().start_timer();
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();

		Common.log("符印合成=" + totemkey1 + "+" + totemkey2 + "+" + totemkey3 + "new" + new_totem_id + "count" + m_nUseItemCount);
	}

	//废弃
	void apply_new_totem(int count)
	{
		if (!Define.has_call_back) { return; }
	}

	void ComposeTotemClickCallback(ActionResult actionResult)
	{
		// reset_hecheng reads MSG as a '|'-separated list of totem keys handed back after a failed
		// synthesis.
		new_totem_id = int.Parse(actionResult["TotemKey"].ToString());
		hecheng_back_result = actionResult["MSG"].ToString();
		//显示新符印
		int next_level = Base_Data.totem[new_totem_id].totem_level;
		int class_key = Base_Data.totem[new_totem_id].totem_class;
		int key = Base_Data.get_totem_index_by_class_and_level(class_key, next_level);
		new_totem.sprite = Preload.getInstance().getIconSpriteByIndext(
			Define.IconType.ICON_TOTEM, Base_Data.totem[key].icon_index);


		//data update
		if (Game_Data.warehouse_stock.items.ContainsKey(3))
		{
			// Subtracts the count that was sent as UseComposeStoneCount from warehouse item 3, but
			// only when the warehouse has that item.
			Game_Data.warehouse_stock.items[3] -= m_nUseItemCount;
		}
		// Stock and grid are not changed here; anim_end applies them after the animation finishes.
		play_anim();
		BtnMask.SetActive(true);
		Game_Data.save_daliytask(Define.DaliyTaskType.kTotemHc, 1);
		Game_Data.save_foevertask(Define.ForEverTaskType.kTotemHC, 1);
		TimeOutManager.getInstance().stop_timer();
	}

	void play_anim()
	{
		Anim.gameObject.SetActive(true);
		Anim.Play();
	}

	void anim_end()
	{
		Anim.gameObject.SetActive(false);
		reset_hecheng();
		// has_call_back becomes true again only here, so a new synthesis cannot be sent until the
		// animation has finished.
		Define.has_call_back = true;
	}

	void reset_hecheng()
	{
		// Failure path: each slotted totem loses one from stock, and its button hides once stock
		// reaches 0. Then every key listed in MSG gets one copy back and is named in the tip with
		// "x1". Example: MSG "12|15" returns one copy each of totems 12 and 15.
		if (new_totem_id == 0)
		{
			//将ui上的东西全部替换回来
			for (int i = 0; i < 3; i++)
			{
				selectList[i].gameObject.SetActive(false);
				Game_Data.warehouse_stock.totems[select_id[i]] -= 1;
				if (Game_Data.warehouse_stock.totems[select_id[i]] <= 0 && select_id[i] != 0)
				{ //remove from grid
					totem_List[select_id[i]].SetActive(false);
				}
				select_id[i] = 0;
				new_totem.gameObject.SetActive(false);
			}
			if (hecheng_back_result.Equals(string.Empty))
			{// clear data
			}
			else
			{
				string[] split_result = hecheng_back_result.Split('|');
				string words = string.Empty;
				for (int i = 0; i < split_result.Length; i++)
				{
					int totem_key = int.Parse(split_result[i]);
					Game_Data.warehouse_stock.totems[totem_key] += 1;
					GameObject item = totem_List[totem_key];
					item.SetActive(true);
					totem_item totem_ = item.GetComponent<totem_item>();
					totem_.count = Game_Data.warehouse_stock.totems[totem_key];
					totem_.countText.text = string.Empty + totem_.count;
					totem_.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[totem_key].icon_index);
					words = words + Language_manager.get_value(Define.string_type.Item, "name_" + Base_Data.totem[totem_key].name_key) + "x1";
				}
				string pre_str = Language_manager.get_value(Define.string_type.Tip, "totem_hc_fail");
				string final_str = pre_str + words;
				Common.tip(final_str);
			}
		}
		else
		{
			GameObject item = totem_List[new_totem_id];
			item.SetActive(true);

			totem_item totem_ = item.GetComponent<totem_item>();
			// Records whether the new totem had no stock. The grid is repositioned only in that
			// case, when a button that was hidden appears.
			bool rest_pos = Game_Data.warehouse_stock.totems[new_totem_id] == 0 ? true : false;
			Game_Data.warehouse_stock.totems[new_totem_id] += 1;
			totem_.count = Game_Data.warehouse_stock.totems[new_totem_id];
			totem_.countText.text = string.Empty + totem_.count;
			totem_.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[new_totem_id].icon_index);

			for (int i = 0; i < 3; i++)
			{
				selectList[i].gameObject.SetActive(false);
				// putin_onclick already lowered the button counts for these totems; only stock is
				// changed here.
				Game_Data.warehouse_stock.totems[select_id[i]] -= 1;
				select_id[i] = 0;
				new_totem.gameObject.SetActive(false);
			}
			//显示获得
			string temp = Language_manager.get_value(Define.string_type.Item, "name_" + Base_Data.totem[new_totem_id].name_key);
			string str = Language_manager.get_value(Define.string_type.Tip, "totem_hc_get") + temp;
			Common.tip(str);

			updateTotemBtns(false);
			change_grid_size(get_count(), rest_pos);

			if (TutoralManager.getInstance().current_type == Define.Tutoral_Type.Totem_Tutoral)
			{
				TutoralManager.getInstance().Next(Define.Tutoral_Type.Totem_Tutoral);
			}
		}
	}

	/// <summary>
	/// Returns a slot's totem to its button by adding one to its displayed count, empties the slot
	/// and shifts the remaining ones forward. It then hides the preview and shows BtnMask, because
	/// the slots are no longer full.
	/// </summary>
	public void select_icon_onclick(int indext)
	{
		selectList[indext].gameObject.SetActive(false);
		if (totem_List.ContainsKey(select_id[indext]))
		{
			GameObject item = totem_List[select_id[indext]];
			item.SetActive(true);
			//如果左下角展示图正好是一个被取下的提示图，那么也回去
			if (totem_click_id == select_id[indext])
			{
				putObj.SetActive(true);
			}

			totem_item totem_ = item.GetComponent<totem_item>();
			totem_.count += 1;
			totem_.countText.text = string.Empty + totem_.count;
			totem_.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[select_id[indext]].icon_index);
		}
		select_id[indext] = 0;
		reset_select_icon();
		new_totem.gameObject.SetActive(false);

		updateTotemBtns(false);

		change_grid_size(get_count(), false);
	}

	void reset_select_icon()
	{
		// Moves filled slots to the front. Example: [5, 0, 7] becomes [5, 7, 0].
		int[] blank_record = new int[3];
		int count = 0;
		for (int i = 0; i < 3; i++)
		{
			if (select_id[i] != 0)
			{
				blank_record[count] = select_id[i];
				count++;
			}
		}
		for (int i = 0; i < 3; i++)
		{
			select_id[i] = blank_record[i];
			if (select_id[i] == 0)
			{
				selectList[i].gameObject.SetActive(false);
			}
			else
			{
				selectList[i].gameObject.SetActive(true);
				selectList[i].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[select_id[i]].icon_index);
			}
		}
	}

	public void new_totem_click()
	{

	}

	void btn_item2(GameObject go)
	{
		totem_item info = go.GetComponent<totem_item>();
		totem_click_id = info.id;
		show_selectinfo(totem_click_id);
	}
	public void btn_item(GameObject go)
	{
		totem_item info = go.GetComponent<totem_item>();
		totem_click_id = info.id;
		show_selectinfo(totem_click_id);
		TutoralManager.getInstance().Next(Define.Tutoral_Type.Totem_Tutoral);
	}

	/// <summary>
	/// Lays out 4 buttons per row with at least 3 rows; each row is 88 high with 8 between rows.
	/// Example: 14 buttons give (14 + 3) / 4 = 4 rows and a height of 88×4 + 8×3 = 376. 5 buttons
	/// give 2 rows, raised to 3, for a height of 280. With rest_pos, y becomes half of mask height
	/// minus grid height.
	/// </summary>
	void change_grid_size(int count, bool rest_pos)
	{
		int line_count = (count + 3) / 4;
		if (line_count <= 3) { line_count = 3; }
		grid_rect.sizeDelta = new Vector2(376.0f, 88 * line_count + 8 * (line_count - 1));
		if (rest_pos)
		{
			grid_rect.localPosition = new Vector2(0.0f, (mask_rect.rect.height - grid_rect.rect.height) / 2);
		}
	}

	public void scroll_rect_value_changed()
	{
		bottom_arrow.SetActive(true);
		if (grid_rect.localPosition.y < (mask_rect.rect.height - grid_rect.rect.height) / 2)
		{ // slip up

		}
		// The down arrow is shown on every scroll change and hidden once y exceeds half of the
		// grid height minus the mask height.
		if (grid_rect.localPosition.y > (grid_rect.rect.height - mask_rect.rect.height) / 2)
		{ // slip down
			bottom_arrow.SetActive(false);
		}
	}

	public void OnDrag(GameObject btn_obj, Vector2 delta_v2)
	{
		// Only the vertical part of the drag is applied, and it moves the button's grandparent.
		delta_v2.x = 0;
		btn_obj.transform.parent.parent.Translate(delta_v2);
	}

	public void btn_pressed(GameObject btn_obj)
	{
		btn_obj.transform.localScale = Common.set_v3(0.95f, 0.95f, 1.0f);
	}

	public void btn_unpressed(GameObject btn_obj)
	{
		btn_obj.transform.localScale = Common.set_v3(1.0f, 1.0f, 1.0f);
	}

	void updateTotemBtns(bool select_full)
	{
		// BtnMask is shown while the slots are not full; clicking it runs mask_onclick, which
		// shows the "totem_putin" tip.
		BtnMask.SetActive(!select_full);
	}

	public void mask_onclick()
	{
		string str = Language_manager.get_value(Define.string_type.Tip, "totem_putin");
		Common.tip(str);
	}

	int get_count()
	{
		int count = 0;
		foreach (int key in totem_List.Keys)
		{
			if (totem_List[key].activeSelf == true)
			{
				count += 1;
			}
		}
		return count;
	}

	public void putin_onclick()
	{
		// Refuses when the third slot is filled; because slots fill in order, that means all three
		// are taken.
		if (select_id[2] != 0)
		{
			string str = Language_manager.get_value(Define.string_type.Tip, "totem_hc_start");
			Common.tip(str);
			return;
		}

		bool full = false;
		// Moves one copy of the clicked totem into the first empty slot and lowers its button
		// count. At 0 it hides both the button and the put-in control. Filling slot index 2 marks
		// the slots as full.
		totem_item yyy = totem_List[totem_click_id].GetComponent<totem_item>();
		for (int i = 0; i < 3; i++)
		{
			if (select_id[i] == 0)
			{
				selectList[i].gameObject.SetActive(true);
				selectList[i].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[yyy.id].icon_index);
				select_id[i] = totem_click_id;
				yyy.count -= 1;
				if (yyy.count <= 0)
				{ // hide it and hide putin icon
					yyy.count = 0;
					totem_List[yyy.id].SetActive(false);
					putObj.SetActive(false);
				}
				else
				{
					yyy.countText.text = string.Empty + yyy.count;
				}

				if (i == 2)
				{// if is full, should display the new totem icon
					full = true;
				}

				break;
			}
		}
		updateTotemBtns(full);
		if (full == true)
		{
			// Three identical keys preview the same class one level up. Otherwise a random slot's
			// level plus one chooses the icon at index 60 plus that level; for example, a level-2
			// pick gives icon 63.
			if (select_id[0] == select_id[1] && select_id[0] == select_id[2])
			{
				int totem_level = Base_Data.totem[select_id[0]].totem_level;
				int totem_class = Base_Data.totem[select_id[0]].totem_class;
				int key = Base_Data.get_totem_index_by_class_and_level(totem_class, totem_level + 1);
				new_totem.gameObject.SetActive(true);
				new_totem.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[key].icon_index);
				new_totem_level = totem_level + 1;
			}
			else
			{
				int randnum = UnityEngine.Random.Range(0, 3);
				int totem_level = Base_Data.totem[select_id[randnum]].totem_level + 1;
				int totem_class = Base_Data.totem[select_id[randnum]].totem_class;
				new_totem.gameObject.SetActive(true);
				new_totem.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, 60 + totem_level);
				new_totem_level = totem_level;
			}
			// During the tutorial, filling the slots turns the scroll view back on after Start
			// turned it off.
			TutoralManager.getInstance().Next(Define.Tutoral_Type.Totem_Tutoral);
			if (TutoralManager.getInstance().current_type == Define.Tutoral_Type.Totem_Tutoral)
			{
				ScrollRect scrollRect = mask_rect.GetComponent<ScrollRect>();
				scrollRect.enabled = true;
			}
		}
		change_grid_size(get_count(), false);
	}

	void OnDisable()
	{
		// When the menu closes, clears the new-item flag for keys 0 up to Define.totem_count − 1.
		for (int i = 0; i < Define.totem_count; i++)
		{
			Game_Data.warehouse_stock.totem_is_new[i] = false;
		}
	}
}
