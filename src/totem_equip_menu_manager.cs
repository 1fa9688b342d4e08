/*
 * Builds and drives a menu for equipping a totem into one slot of a hero. The Start coroutine
 * creates one grid item for each class and level pair. Each item shows the warehouse count and is
 * hidden when none are owned. init_menu binds the hero and slot, fills the "current" panel and
 * refreshes the grid. Clicking an item fills the "select" panel, and the equip flow confirms a
 * gold cost and then sends an AddOrChangeHeroTotem request. The callbacks update the hero's slot,
 * the warehouse stock, the gold and the UI. The global Define.has_call_back flag blocks input
 * while a request is pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class totem_equip_menu_manager : MonoBehaviour{
	public GameObject NoEquMask;
	public Image current_icon;
	public Text current_name;
	public Image select_icon;
	public Text select_name;
	public GameObject equip_btn;
	public List<Text> current_info=new List<Text>();
	public List<Text> select_info=new List<Text>();
	private GameObject totem_element;
	/// <summary>
	/// Maps each totem key to its grid item. Filled once by create_items, and init and get_count
	/// walk it afterwards.
	/// </summary>
	private Dictionary<int,GameObject> totem_List=new Dictionary<int, GameObject>();
	/// <summary>
	/// Collects the keys of owned totems each time get_totem_count runs.
	/// </summary>
	private List<int> index_list=new List<int>();
	public GameObject bottom_arrow;
	public RectTransform grid_rect;
	public RectTransform mask_rect;
	private Hero hero;
	private int totem_index;
	/// <summary>
	/// Totem picked in the grid; 0 means nothing picked since init_menu.
	/// </summary>
	private int select_id;
	/// <summary>
	/// Totem type now in the hero's slot; 0 means the slot is empty.
	/// </summary>
	private int current_id;
	/// <summary>
	/// Price set by equp_click from the picked totem's level, then read by sure_click and the equip
	/// callback.
	/// </summary>
	private int cost_gold;
	void Awake(){
        bottom_arrow.SetActive(false);
	}

	void Start () {
		StartCoroutine(create_items());
	}
	/// <summary>
	/// Walks levels in the outer loop and classes in the inner one, so the grid is ordered by level
	/// first.
	/// </summary>
	IEnumerator create_items(){
		for(int j=1;j<=Define.Max_totem_level;j++){
			for(int i=1;i<=Define.totem_class_count;i++){
				int totem_key=Base_Data.get_totem_index_by_class_and_level(i,j);
                // For keys above 30 the coroutine waits one frame before building each item,
                // spreading the work over frames.
                if(totem_key>30)
                {
                    yield return null;
                }
				if(totem_element==null)
					totem_element=Resources.Load("Prefabs/UI/totem_element") as GameObject;
				GameObject item=GameObject.Instantiate(totem_element) as GameObject;
				item.transform.SetParent(grid_rect);
				totem_item info=item.GetComponent<totem_item>();
				info.id=totem_key;
				// A repeated key still gets an item made and parented, but only the first item for
				// that key is tracked.
				if (!totem_List.ContainsKey (totem_key)) {
					totem_List.Add (info.id, item);
				}
				info.mask.SetActive(false);
				int n=Game_Data.warehouse_stock.totems[totem_key];
				if(n>0){
					item.SetActive(true);
					info.tip.SetActive(Game_Data.warehouse_stock.totem_is_new[totem_key]);
					info.mask.SetActive(false);
					info.countText.text=""+n;
					info.count=n;
					info.iconImg.sprite=Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM,Base_Data.totem[totem_key].icon_index);
				}else{
                    info.count = 0;
					item.SetActive(false);
				}
				Common.setButtonEventListener(item);
				// The assignment replaces any earlier handlers, so each item has exactly btn_item
				// after this.
				MyButton.Get(item).onClick -= btn_item;
				MyButton.Get(item).onClick = btn_item;
			}
		}
		// Counts only the active (owned) items, so the grid's height fits what is visible.
		int size_count=get_count();
		change_grid_size(size_count);
		yield return null;
	}
	public void init_menu(Hero _hero,int index){
		hero=_hero;
		totem_index=index;
		select_id=0;
		
		// A type of 0 marks an empty slot, which shows NoEquMask instead of the current panel.
		Totem_Embedded c=hero.totem_list[totem_index];
		if(c.type==0){
			NoEquMask.SetActive(true);
		}else{
			NoEquMask.SetActive(false);
			string name=Language_manager.get_value(Define.string_type.Item,"name_"+Base_Data.totem[c.type].name_key);
			current_name.text=name;
			current_icon.sprite=Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM,Base_Data.totem[c.type].icon_index);
			Totem_Data d=Base_Data.totem[c.type];
			for(int i=0;i<3;i++){
				if(i<d.bouns.Count){
					Totem_Bouns e=d.bouns[i];
					current_info[i].gameObject.SetActive(true);
					current_info[i].text=""+Language_manager.get_value_with_inserted_parameter_value(Define.string_type.Item,"common_bouns_des_"+e.bouns_type,e.value.ToString());
				}else{
					current_info[i].gameObject.SetActive(false);
				}
			}
		}
		current_id=c.type;
		update_select_ui();
		equip_btn.SetActive(false);
		init();
		// Opening this menu clears the new-totem red dot.
		Red_Dot.has_new_totem=false;
	}
	
	/// <summary>
	/// Reapplies warehouse counts to the existing items, so it must run after create_items has
	/// filled totem_List.
	/// </summary>
	void init(){
		foreach(int id in totem_List.Keys){
			int n=Game_Data.warehouse_stock.totems[id];
			if(n>0){
				GameObject g_obj=totem_List[id];
				g_obj.SetActive(true);
				totem_item info=g_obj.GetComponent<totem_item>();
				info.tip.SetActive(Game_Data.warehouse_stock.totem_is_new[id]);
				info.mask.SetActive(false);
				info.countText.text=""+n;
				info.count=n;
				info.iconImg.sprite=Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM,Base_Data.totem[id].icon_index);
			}else{
				if(totem_List.ContainsKey(id)){
					totem_List[id].SetActive(false);
				}
			}
		}
		int c=get_count();
		change_grid_size(c);
	}
	public void btn_item(GameObject go){
		// Ignores clicks while a request is pending.
		if(Define.has_call_back==false)
			return;
		TutoralManager.getInstance().Next(Define.Tutoral_Type.Totem_Tutoral);
		totem_item tI=go.GetComponent<totem_item>();
		
		string name=Language_manager.get_value(Define.string_type.Item,"name_"+Base_Data.totem[tI.id].name_key);
		select_name.gameObject.SetActive(true);
		select_icon.gameObject.SetActive(true);
		select_name.text=name;
		select_icon.sprite=Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM,Base_Data.totem[tI.id].icon_index);
		Totem_Data c=Base_Data.totem[tI.id];
		for(int i=0;i<3;i++){
			if(i<c.bouns.Count){
				Totem_Bouns d=c.bouns[i];
				select_info[i].gameObject.SetActive(true);
				select_info[i].text=""+Language_manager.get_value_with_inserted_parameter_value(Define.string_type.Item,"common_bouns_des_"+d.bouns_type,d.value.ToString());
			}else{
				select_info[i].gameObject.SetActive(false);
			}
		}
		equip_btn.SetActive(true);
		select_id=tI.id;
	}
	/// <summary>
	/// Sends the hero, the picked totem ID and the slot as a one-based index (slot 0 is sent as 1).
	/// </summary>
	void apply_totem_equ(){
		if(Define.has_call_back==false)
			return;
		ActionParam paramInfo = new ActionParam (); 
		int HeroId = hero.dictionary_index;
		paramInfo ["HeroId"]=HeroId;
		paramInfo ["ID"] = select_id;
		paramInfo ["ToteIndex"] = totem_index + 1;
		NetWriter.SetUrl (GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send((short)NetCmd.AddOrChangeHeroTotem,AddOrChangeHeroTotemCallback,paramInfo,true);
		// Locks input until AddOrChangeHeroTotemCallback sets the flag back to true.
		Define.has_call_back=false;
		TimeOutManager.getInstance().start_timer();
	}
	void AddOrChangeHeroTotemCallback(ActionResult actionResult){
		hero.totem_list[totem_index].type = select_id;
		text_tip();

		// One copy of the new totem leaves the warehouse, and any totem it replaces goes back in.
		Game_Data.warehouse_stock.totems[select_id]--;
		if (current_id!=0) {
			Game_Data.warehouse_stock.totems [current_id]++;
		}
		Game_Data.tribe.gold -= cost_gold;
		Define.UI_Root_mngr.refresh_date();
		
		// Must come after the stock changes above, which still need the old current_id.
		current_id = select_id;

		// Rebuilds the slot's bonus list from the totem's base data before the hero recomputes its
		// buffs.
		hero.totem_list [totem_index].bouns_list.Clear ();
		List<Totem_Bouns> t_b = Base_Data.totem [select_id].bouns;
		foreach (Totem_Bouns tb in t_b) {
			Bouns b = new Bouns (tb.bouns_type, tb.value);
			hero.totem_list [totem_index].bouns_list.Add (b);
		}
		hero.reset_totem_buff ();

		equip_btn.SetActive (false);

		update_current_ui ();
		update_select_ui ();
		init ();

		Game_Data.save_foevertask (Define.ForEverTaskType.kTotemEq, 1);
		Define.has_call_back=true;
		TimeOutManager.getInstance().stop_timer();
	}
	
	/// <summary>
	/// Uses the same command as equipping, with ID 0 to empty the slot.
	/// </summary>
	public void apply_totem_remove(){
		if(Define.has_call_back==false)
			return;
		ActionParam paramInfo = new ActionParam (); 
		int HeroId = hero.dictionary_index;
		paramInfo ["HeroId"]=HeroId;
		paramInfo ["ID"] = 0;
		paramInfo ["ToteIndex"] = totem_index + 1;
		NetWriter.SetUrl (GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send((short)NetCmd.AddOrChangeHeroTotem,remove_callback,paramInfo,true);
		Define.has_call_back=false;
		TimeOutManager.getInstance().start_timer();
	}
	void remove_callback(ActionResult actionResult){
		// Runs before current_id is reset, so the tip names the totem being removed.
		text_unload_tip ();
		hero.totem_list[totem_index].type=0;
		if(current_id!=0){
			Game_Data.warehouse_stock.totems[current_id]++;
		}
		current_id=0;

		hero.totem_list [totem_index].bouns_list.Clear ();
		hero.reset_totem_buff ();

		equip_btn.SetActive(false);
		
		update_current_ui();
		update_select_ui();
		
		// Set after update_current_ui, which hides the mask, so the empty-slot cover ends up
		// showing.
		NoEquMask.SetActive(true);
		init();
		Game_Data.save_foevertask (Define.ForEverTaskType.kTotemEq, 1);
		Define.has_call_back=true;
		TimeOutManager.getInstance().stop_timer();
	}
	void update_current_ui(){
		NoEquMask.SetActive(false);
		// With no selection it shows the icon of base entry 0 and an empty name.
		if(select_id==0){
			current_name.text=string.Empty;
			current_icon.sprite=Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM,Base_Data.totem[0].icon_index);
		}else{
			string name=Language_manager.get_value(Define.string_type.Item,"name_"+Base_Data.totem[select_id].name_key);
			current_name.text=name;
			current_icon.sprite=Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM,Base_Data.totem[select_id].icon_index);
		}
		Totem_Data c=Base_Data.totem[select_id];
		for(int i=0;i<3;i++){
			if(i<c.bouns.Count){
				Totem_Bouns d=c.bouns[i];
				current_info[i].gameObject.SetActive(true);
				current_info[i].text=""+Language_manager.get_value_with_inserted_parameter_value(Define.string_type.Item,"common_bouns_des_"+d.bouns_type,d.value.ToString());
			}else{
				current_info[i].gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Hides the whole select panel; any new pick must go through btn_item again.
	/// </summary>
	void update_select_ui(){
		select_icon.gameObject.SetActive(false);
		select_name.gameObject.SetActive(false);
		for(int i=0;i<3;i++){
			select_info[i].gameObject.SetActive(false);
		}
	}
	void text_tip(){
		string name=Language_manager.get_value(Define.string_type.Item,"name_"+Base_Data.totem[select_id].name_key);
		string str=Language_manager.get_value(Define.string_type.Tip,"totem_equ")+name;
		Common.tip(str);
	}
	void text_unload_tip(){
		string name=Language_manager.get_value(Define.string_type.Item,"name_"+Base_Data.totem[current_id].name_key);
		string str=Language_manager.get_value(Define.string_type.Tip,"totem_unload")+name;
		Common.tip(str);
	}
	public void back(){
		if(Define.has_call_back==false)
			return;
		Hero_information_manager hero_info=Define.UI_Root_mngr.
			switch_to_submenu_and_get_menu_manager<Hero_information_manager>(Define.UI_submenu.Hero_Information_Menu, false, false);
		hero_info.init_menu(hero);
	}
	public void re_sort(){
	}
	public void equp_click(){
		if(Define.has_call_back==false)
			return;
		// Picking the totem already in the slot only shows a tip; no cost is asked.
		if(current_id==select_id){
			string samel_str=Language_manager.get_value(Define.string_type.Tip,"totem_samel");
			Common.tip(samel_str);
		}else{
			TutoralManager.getInstance().Next(Define.Tutoral_Type.Totem_Tutoral);
			Totem_Data t_d=Base_Data.totem[select_id];
			// Levels 1 to 5 cost 100, 500, 1000, 2500 and 5000 gold. Any other level leaves
			// cost_gold at its last value.
			switch(t_d.totem_level){
				case 1:cost_gold=100;break;
				case 2:cost_gold=500;break;
				case 3:cost_gold=1000;break;
				case 4:cost_gold=2500;break;
				case 5:cost_gold=5000;break;
			}
			Tip_popmenu tp = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu,true);
			string str=Language_manager.get_value(Define.string_type.Tip,"totem_equ_cost")+cost_gold+Language_manager.get_value(Define.string_type.Tip,"gold");
			string title_str=Language_manager.get_value(Define.string_type.Tip,"totem_equ_title");
			tp.init (title_str, str);
			// The popup cannot be closed, so it is left only through its buttons; sure_click runs
			// on confirm.
			tp.set_close_enable (false);
			tp.sure_click = sure_click;
		}
	}
	void sure_click(){
		// Checks the gold before sending. Gold is only deducted in the callback once the server
		// replies.
		if(Game_Data.tribe.gold-cost_gold>=0){
			apply_totem_equ();
			TutoralManager.getInstance().Next(Define.Tutoral_Type.Totem_Tutoral);
		}else{
			string gold_str=Language_manager.get_value(Define.string_type.Tip,"notenough_gold");
			Common.tip(gold_str);
		}
	}
	public void btn_mask_click(){
		GameObject tip=Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/UI/Tips/TextTip");
		tip.transform.parent = transform;
		tip.transform.localPosition=new Vector3(0f, 0f, 0f);
        Text_tip text_tip = tip.GetComponent<Text_tip>();

	    string str = Language_manager.get_value(Define.string_type.Tip, "totem_select");
        text_tip.init(str, 2f);
	}

	/// <summary>
	/// Uses four items per row with at least three rows. For 14 items, h = 17 / 4 = 4, so the
	/// height is 88·4 + 8·3 = 376.
	/// </summary>
	void change_grid_size(int count){
		int h = (count + 3) / 4;
		if(h<=3){
			h=3;
		}
		grid_rect.sizeDelta = new Vector2(376f, ( 88 ) * h +8*(h-1));
		// Shifts the grid by half the height difference between the mask and the grid.
		grid_rect.localPosition = (Vector2)(new Vector2(0f, (mask_rect.rect.height - grid_rect.rect.height) / 2f));
	}
	public void scroll_rect_value_changed(){
		bottom_arrow.SetActive (true);
		// Once the grid's y passes half of (grid height − mask height), the bottom arrow is hidden
		// again.
		if (grid_rect.localPosition.y > (grid_rect.rect.height - mask_rect.rect.height) / 2f) {
			bottom_arrow.SetActive (false);
		}
	}

	/// <summary>
	/// Counts owned totems in the same level-then-class order and keeps their keys in index_list.
	/// </summary>
	int get_totem_count(){
		index_list.Clear ();
		for (int j = 1; j <= Define.Max_totem_level; j++) {
			for (int i = 1; i <= Define.totem_class_count; i++) {
				int totem_key = Base_Data.get_totem_index_by_class_and_level (i, j);
				if(Game_Data.warehouse_stock.totems[totem_key]>0){
					index_list.Add(totem_key);
				}
			}
		}
		return index_list.Count;
	}
	/// <summary>
	/// Counts items by activeSelf, so it reflects the last pass of create_items or init.
	/// </summary>
	int get_count(){
		int n=0;
		foreach(int i in totem_List.Keys){
			if(totem_List[i].activeSelf){
				n++;
			}
		}
		return n;
	}
	/// <summary>
	/// Leaving the menu clears the new flag on every totem index from 0 to Define.totem_count − 1.
	/// </summary>
	void OnDisable(){
		for (int i = 0; i < Define.totem_count; i++) {
			Game_Data.warehouse_stock.totem_is_new [i] = false;
		}
	}
}
