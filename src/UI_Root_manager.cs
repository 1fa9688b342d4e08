/*
 * Runs the main game screen. It moves between a home view and a battle view by switching cameras,
 * keeps one active submenu and a stack of popup menus, and saves per-menu tutorial completion
 * flags in PlayerPrefs. It also tilts the battle camera into landscape from the accelerometer,
 * animates the slides into and out of manual battle and PVP with DOTween, and animates currency
 * gains. Awake registers the instance in Define.UI_Root_mngr and resets global battle flags, and
 * Start then opens Op_Menu and may request offline rewards. The current submenu index and the
 * popup stacks are static, so clean_all resets the menu index and popup stack before the login
 * scene is loaded.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_Root_manager : MonoBehaviour {

	/// <summary>
	/// Signature for joystick callbacks: on_move forwards the stick vector and on_move_end always
	/// passes Vector2.zero.
	/// </summary>
	public delegate void JoyStickDelegate ( Vector2 v);
	/// <summary>
	/// Parameterless callback type, used for the hooks fired when a slide animation finishes.
	/// </summary>
	public delegate void Manual_CallBack();

	[SerializeField]
	private bool need_lay_down;
	/// <summary>
	/// When true, load_submenu uses the battle window for every submenu, not just the
	/// battle-related ones.
	/// </summary>
	private bool battle_camera_locked;
	[HideInInspector]
	public JoyStickDelegate JoyStick_Move; 
	[HideInInspector]
	public JoyStickDelegate JoyStick_MoveEnd; 
	
	public Home_manager home_mngr;
	public Battle_manager battle_mngr;
	public Manual_Battle_manager manual_mngr;
	public PVP_info_manager pvp_info_mngr;
	public GameObject UI_camera_obj;
	/// <summary>
	/// Cached in Awake from battle_mngr.camera; its native resolution is swapped between 640x1136
	/// upright and 400x640 when laid down.
	/// </summary>
	private tk2dCamera battle_tk2d_camera;
	public GameObject manual_battle_obj;

	public GameObject hero_element_list;
	public GameObject item_element_list;
	public RectTransform panel_mask_rect;

	public Transform warehouse_trans;
	public Transform panel_mask_trans;
	public Transform recycle_pop_window_container_trans;
	public Transform bg_container_trans;
	public Transform menu_container_trans;
	public Transform shortcut_container_trans;
	public Transform pop_window_container_trans;
	public Transform event_conversation_container_trans;
	public Transform cover_all_trans;
	public GameObject popmenu_cover;
	public GameObject popmenu_bg_trigger;

	public Shortcut_button_manager shortcut_mngr;
	public Transform battle_menu_contaner;
	/// <summary>
	/// Turned on at the start of every transition to block input and turned off when the transition
	/// finishes.
	/// </summary>
	public GameObject click_blocker;
	public GameObject loading_obj;
	public Text GoldCountText;
	public Text DiamondsCountText;
	public Text ExpCountText;
	public Text BeliefCountText;
	public GameObject JoyStick;
	public ETCJoystick EtcJoyStick;
	public GameObject Pvp_Lose_layer;
	public GameObject Pvp_Win_layer;
	public GameObject tuanmie_layer;

	/// <summary>
	/// SwitchComplete fires at the end of the switch_to_auto_battle_mode slide; PVPSwitchComplete
	/// fires at the end of slider_to_pve.
	/// </summary>
	public Manual_CallBack SwitchComplete;
	public Manual_CallBack PVPSwitchComplete;

	/// <summary>
	/// Current background instance; refresh_main_menu_bg destroys it before creating the one for
	/// the new age.
	/// </summary>
	private UnityEngine.GameObject UI_root_BG;
	/// <summary>
	/// is_lay_down tracks whether the battle camera is rotated; temply_fobidon_lay_down, set
	/// through set_temply_forbidon_lay_down, forces it upright.
	/// </summary>
	private bool is_lay_down = false;
	private bool temply_fobidon_lay_down = false;
	private GameObject current_menu_obj;

	/// <summary>
	/// Static, so the value is shared and survives scene loads; clean_all puts it back to KNULL.
	/// </summary>
	private static Define.UI_submenu current_menu_index = Define.UI_submenu.KNULL;
	/// <summary>
	/// The two stacks are pushed and popped together; the top of popmenu_bg_close_stack says
	/// whether tapping the background may close the top popup.
	/// </summary>
	private static Stack<Define.UI_popmenu> popmenu_stack = new Stack<Define.UI_popmenu>();
	private static Stack<bool> popmenu_bg_close_stack = new Stack<bool>();
	/// <summary>
	/// Caches of instantiated prefabs, so each menu is loaded from Resources once and then shown or
	/// hidden.
	/// </summary>
	private Dictionary<Define.UI_submenu, GameObject> menus = new Dictionary<Define.UI_submenu, GameObject>();
	private Dictionary<Define.UI_popmenu, GameObject> popmenus = new Dictionary<Define.UI_popmenu, GameObject>();
	/// <summary>
	/// Both start true; open_curtain and open_curtain_at_home clear them, and while either is set
	/// check_direction keeps the camera upright.
	/// </summary>
	private bool is_show_loading = true;
	private bool is_home_loading = true;
	private GameObject current_tutorial;
	/// <summary>
	/// One int per enum value, indexed by the enum's integer value; 1 means that tutorial is done.
	/// </summary>
	private List<int> menu_tutorial_tag = new List<int>();
	private List<int> popmenu_tutorial_tag = new List<int>();
	private List<int> stand_alone_tutorial_tag = new List<int>();
	
	void Awake()
	{
		// Picks the battle track by panel age; refresh_main_menu_bg and switch_to_auto_battle_mode
		// make the same choice.
		if (Define.panel_age == Define.Tribe_age.Medieval_Age){
			Audio_manager.Ins ().set_battle_audio_clip("battle_2", 0.5f);
		}else{
			Audio_manager.Ins().set_battle_audio_clip("battle", 0.5f);
		}
		
		// battle_mngr and its camera must be assigned in the inspector before Awake runs.
		battle_tk2d_camera = battle_mngr.camera.GetComponent<tk2dCamera>();
		// Other scripts reach this instance through this static field, including the delay method
		// and the offline-reward callback below.
		Define.UI_Root_mngr = this;
		Define.is_pvp_fighting = false;
		Define.is_friend_pvp = false;
		Define.is_manual_mode = false;
		Define.is_exiting = false;
		
		Game_Data.reset_god_list();
		// The tutorial flags must be loaded before any submenu or popup opens, because
		// load_submenu and load_popmenu index these lists.
		get_tutorial_tag();
		set_ui_position_by_habit_mode();

		// Builds the scroll-list row pools once per scene load.
		fill_hero_element_list();
		fill_item_element_list();
		refresh_main_menu_bg();
        refresh_date ();

		JoyStick.SetActive(false);

		Pvp_Win_layer.SetActive(false);
		Pvp_Lose_layer.SetActive(false);
		tuanmie_layer.SetActive(false);
        
        // Input starts blocked while the first unlock level is below 26; the delay method,
        // scheduled from OnEnable, clears the blocker shortly after.
        if (Game_Data.CurrentUnlockLevel[0] < 26)
        {
            click_blocker.SetActive(true);
        }
	}

	void Start()
	{
		// If the static index is already Op_Menu, switch_to_submenu returns early and loads
		// nothing.
		switch_to_submenu(Define.UI_submenu.Op_Menu, true, true);
		loading_obj.SetActive(true);

		// Starts at most one offline-reward request, and only if the army holds a hero whose type
		// is outside 37..41; for example, army types {38, 40} start nothing, while {38, 12} start
		// it when 12 is reached.
		foreach (int i in Game_Data.the_army_hero_index)
		{
			int type = Game_Data.heroes[i].type;
			if (type >= 37 && type <= 41)
			{
			}
			else
			{
				StartCoroutine(try_apply_line());
				break;
			}
		}
		JoyStick.SetActive(false);
		// Red_Dot_manager must sit on the same GameObject as this component.
		this.GetComponent<Red_Dot_manager>().init();
	}

	private void get_tutorial_tag(){
		string menu_tutorial = PlayerPrefs.GetString("menu_tutorial");
		string popmenu_tutorial = PlayerPrefs.GetString("popmenu_tutorial");
		string stand_alone_tutorial = PlayerPrefs.GetString("stand_alone_tutorial");
		// Each list is sized to its enum's member count; the saved strings are '|'-separated ints.
		menu_tutorial_tag = get_tutorial_tag_list(menu_tutorial, Enum.GetValues(typeof(Define.UI_submenu)).Length);
		popmenu_tutorial_tag = get_tutorial_tag_list(popmenu_tutorial, Enum.GetValues(typeof(Define.UI_popmenu)).Length);
		stand_alone_tutorial_tag = get_tutorial_tag_list(stand_alone_tutorial, Enum.GetValues(typeof(Define.Stand_Alone_Tutorial)).Length);
	}

	/// <summary>
	/// Parses the saved string and pads with zeros up to list_length; for example "1|0" with length
	/// 4 gives [1,0,0,0], and an empty string gives all zeros. A longer stored list is kept
	/// unchanged.
	/// </summary>
	private List<int> get_tutorial_tag_list(string str , int list_length){
		List<int> ret_val = new List<int>();
		if(str.Length > 0){
			ret_val = Common.split_string_to_int(str);
			while(ret_val.Count < list_length){
				ret_val.Add(0);
			}
		}
		else{
			for(int i = 0; i < list_length; i ++){
				ret_val.Add(0);
			}
		}
		return ret_val;
	}

	private void write_menu_tutorial_tag(){
		PlayerPrefs.SetString("menu_tutorial", get_tutorial_tag_str(menu_tutorial_tag));
	}
	
	private void write_popmenu_tutorial_tag(){
		PlayerPrefs.SetString("popmenu_tutorial", get_tutorial_tag_str(popmenu_tutorial_tag));
	}
	
	private void write_stand_alone_tutorial_tag(){
		PlayerPrefs.SetString("stand_alone_tutorial", get_tutorial_tag_str(stand_alone_tutorial_tag));
	}

	/// <summary>
	/// Joins values with '|', for example [1,0,1] gives "1|0|1"; the last element is read directly,
	/// so the list needs at least one element.
	/// </summary>
	private string get_tutorial_tag_str(List<int> tag_list){
		string ret_str = string.Empty;
		for(int i = 0; i < tag_list.Count - 1; i ++){
			ret_str += tag_list[i].ToString() + "|";
		}
		ret_str += tag_list[tag_list.Count - 1].ToString();
		return ret_str;
	}

	/// <summary>
	/// Destroys the shown tutorial object and writes the flag to PlayerPrefs at once so completion
	/// persists.
	/// </summary>
	public void complete_menu_tutorial(Define.UI_submenu index){
		GameObject.Destroy(current_tutorial);
		menu_tutorial_tag[(int)index] = 1;
		write_menu_tutorial_tag();
	}

	public void complete_popmenu_tutorail(Define.UI_popmenu index){
		GameObject.Destroy(current_tutorial);
		popmenu_tutorial_tag[(int)index] = 1;
		write_popmenu_tutorial_tag();
	}

	public void complete_stand_alone_tutorial(Define.Stand_Alone_Tutorial index){
		GameObject.Destroy(current_tutorial);
		stand_alone_tutorial_tag[(int)index] = 1;
		write_stand_alone_tutorial_tag();
	}

	private void open_tutorial(string tutrial_path){
	}

	/// <summary>
	/// Already-completed tutorials are skipped; otherwise the path is built from the lowercased
	/// enum name.
	/// </summary>
	public void open_stand_alone_tutorial(Define.Stand_Alone_Tutorial index){
		if(stand_alone_tutorial_tag[(int)index] == 1){
			return;
		}
		string tutorial_path = "Stand_Alone/" + index.ToString().ToLower();
		open_tutorial(tutorial_path);
	}

	/// <summary>
	/// Left-hand mode mirrors the background with an x scale of -1 and swaps the x positions of the
	/// shortcut and menu containers.
	/// </summary>
	public void set_ui_position_by_habit_mode(){
		if(Define.right_hand_habit){
			bg_container_trans.localScale = Common.set_v3(1, 1, 1);
			shortcut_container_trans.localPosition = Common.set_v3(260, 200, 0);
			menu_container_trans.localPosition = Common.set_v3(-60, 200, 0);
		}
		else{
			bg_container_trans.localScale = Common.set_v3(-1, 1, 1);
			shortcut_container_trans.localPosition = Common.set_v3(-258, 200, 0);
			menu_container_trans.localPosition = Common.set_v3(60, 200, 0);
		}
	}

	/// <summary>
	/// Applies the right-hand layout whatever Define.right_hand_habit holds.
	/// </summary>
	public void force_right_hand_mode(){
		bg_container_trans.localScale = Common.set_v3(1, 1, 1);
		shortcut_container_trans.localPosition = Common.set_v3(260, 200, 0);
		menu_container_trans.localPosition = Common.set_v3(-60, 200, 0);
	}

	/// <summary>
	/// Creates 12 hero rows, wires their button listeners, parents them under the list, and caches
	/// each row component; the list and container are also exposed through Define.
	/// </summary>
	private void fill_hero_element_list(){

		Scroll_list_element_container c_ctl = hero_element_list.GetComponent<Scroll_list_element_container>();
		Define.hero_element_list = hero_element_list;
		Define.hero_element_container = c_ctl;
		Transform parent_trans = hero_element_list.transform;
		for (int i = 0; i < 12; i++)
		{
			c_ctl.element_list.Add((GameObject)GameObject.Instantiate(Resources.Load ("Prefabs/UI/hero_element")));
			int index = c_ctl.element_list.Count - 1;
			Common.setButtonEventListener(c_ctl.element_list[index]);
			c_ctl.element_list[index].transform.SetParent(parent_trans);
			c_ctl.hero_element_ctl.Add(c_ctl.element_list[index].GetComponent<Scroll_list_element_Hero>());
		}
	}

	/// <summary>
	/// Same pooling as the hero list, with 20 item rows.
	/// </summary>
	private void fill_item_element_list(){

		Scroll_list_element_container c_ctl = item_element_list.GetComponent<Scroll_list_element_container>();
		Define.item_element_list = item_element_list;
		Define.item_element_container = c_ctl;
		
		Transform parent_trans = item_element_list.transform;
		
		for (int i = 0; i < 20; i++){
			c_ctl.element_list.Add((GameObject)GameObject.Instantiate(Resources.Load ("Prefabs/UI/item_element")));
			int index = c_ctl.element_list.Count - 1;
			Common.setButtonEventListener(c_ctl.element_list[index]);
			c_ctl.element_list[index].transform.SetParent(parent_trans);
			c_ctl.item_element_ctl.Add(c_ctl.element_list[index].GetComponent<Scroll_list_element_Item>());
		}
	}

	/// <summary>
	/// Going to background while a request is awaiting its callback (has_call_back false means
	/// still waiting, true means free) forces a return to login, since the reply may be lost. This
	/// is skipped during a manual battle or during a purchase.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){
		if(!pauseStatus || Define.is_manual_mode){
			return;
		}
        if (Define.has_call_back)
        {
            return;
        }

		//购买过程中防止切后台闪退
		if(Define.is_purchasing){
			return;
		}

		backto_login();
	}

	void OnApplicationQuit(){
		save_game_data();
	}

	/// <summary>
	/// Each Game_Data collection is stored under its own key through UserData.
	/// </summary>
	private void save_game_data(){
		UserData.getInstance().saveObject("tribe", Game_Data.tribe);
		UserData.getInstance().saveObject("warehouse_stock", Game_Data.warehouse_stock);
		UserData.getInstance().saveObject("gods", Game_Data.gods);
		UserData.getInstance().saveObject("current_gods", Game_Data.current_gods);
		UserData.getInstance().saveObject("heroes", Game_Data.heroes);
		UserData.getInstance().saveObject("the_army_hero_index", Game_Data.the_army_hero_index);
		UserData.getInstance().saveObject("the_arena_hero_index", Game_Data.the_arena_hero_index);
		UserData.getInstance().saveObject("current_map_area", Game_Data.current_map_area);
		UserData.getInstance().saveObject("fields", Game_Data.fields);
	}
	
	void Update()
	{
		// Per frame: grows plants, adds elapsed seconds to the map search time, checks the request
		// timeout, then checks device orientation.
		Field_manager.update_plants();
		Game_Data.current_map_area.searching_time += Time.deltaTime;
		send_update();
		check_direction();
	}
	
	/// <summary>
	/// Uses a 0.3 margin between the axes so it does not flicker. For example, x=-0.9 and y=0.2
	/// gives 0.9 &gt; 0.5, so the camera lies down with sign 1. When down, y=0.8 and x=0.3 gives
	/// 0.8 &gt; 0.6, so it stands up. Values like x=0.6, y=0.5 change nothing.
	/// </summary>
	void check_direction(){
		if(!Define.active_lay_down_zoom){
			return;
		}
		// Tutorials, the temporary lock and any loading curtain all force the camera upright
		// before tilt is read.
		if(temply_fobidon_lay_down || TutoralManager.getInstance().getTutoralState()){
			if(is_lay_down){
				lay_up_camera();
			}
			return;
		}
		if(is_show_loading || is_home_loading){
			if(is_lay_down){
				lay_up_camera();
			}
			return;
		}
		float x_acceleration = Input.acceleration.x / 1.0f;
		float y_acceleration = Input.acceleration.y / 1.0f;
		if(is_lay_down){
			if(Mathf.Abs(y_acceleration) > Mathf.Abs(x_acceleration) + 0.3f){
				lay_up_camera();
			}
		}
		else{
			// Manual battle blocks laying down, but a camera already down can still stand up.
			if(Define.is_manual_mode){
				return;
			}
			if(Mathf.Abs(x_acceleration) > Mathf.Abs(y_acceleration) + 0.3f){
				if(x_acceleration < 0){
					lay_down_camera(1);
				}
				else{
					lay_down_camera(-1);
				}
			}
		}
	}

	/// <summary>
	/// Acts only while the UI camera is active, which means not already laid down. It shows the
	/// battle camera and rotates it 90*sign degrees (sign 1 gives 90, -1 gives -90), hides the UI
	/// camera and blocks clicks.
	/// </summary>
	public void lay_down_camera(int sign){
		if(UI_camera_obj.activeSelf){
			is_lay_down = true;
			click_blocker.SetActive(true);
			if(!battle_mngr.camera.activeSelf){
				home_mngr.camera.SetActive(false);
				battle_mngr.camera.SetActive(true);
			}
			UI_camera_obj.SetActive(false);
			
			battle_mngr.stop_shake_screen();
			
			battle_mngr.camera.transform.eulerAngles = Common.set_v3(0, 0, 90 * sign);
			
			battle_tk2d_camera.nativeResolutionWidth = 400;
			battle_tk2d_camera.nativeResolutionHeight = 640;
		}
	}
	
	/// <summary>
	/// Acts only while the UI camera is hidden. It restores rotation and resolution, then goes back
	/// to the home camera unless the current menu is a battle-view menu or PVP is running.
	/// </summary>
	public void lay_up_camera(){
		if(!UI_camera_obj.activeSelf){
			is_lay_down = false;
			click_blocker.SetActive(false);
			battle_mngr.camera.transform.eulerAngles = Common.set_v3(0, 0, 0);
			
			battle_mngr.stop_shake_screen();
			
			battle_tk2d_camera.nativeResolutionWidth = 640;
			battle_tk2d_camera.nativeResolutionHeight = 1136;
			UI_camera_obj.SetActive(true);
			if(current_menu_index != Define.UI_submenu.Risk_Menu &&
			   current_menu_index != Define.UI_submenu.Bag_menu&&
			   current_menu_index != Define.UI_submenu.map_select_menu&&
			   !Define.is_pvp_fighting){
				home_mngr.camera.SetActive(true);
				battle_mngr.camera.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Loads the background prefab named after the current panel age, then sets the battle and
	/// village tracks to match that age.
	/// </summary>
	public void refresh_main_menu_bg(){
		if (UI_root_BG != null){
			GameObject.Destroy(UI_root_BG);
		}
		
		UI_root_BG = (GameObject)GameObject.Instantiate(Resources.Load ("Prefabs/UI/UI_root_BG_" + Define.panel_age.ToString()));
		UI_root_BG.transform.SetParent(bg_container_trans);
		UI_root_BG.transform.localScale = Common.set_v3(1, 1, 1);

		if (Define.panel_age == Define.Tribe_age.Medieval_Age){
			Audio_manager.Ins ().set_battle_audio_clip("battle_2", 0.5f);
		}else{
			Audio_manager.Ins().set_battle_audio_clip("battle", 0.5f);
		}
		Audio_manager.Ins().set_village_audio_clip(Define.panel_age.ToString().ToLower(), 0.5f);
	}

	/// <summary>
	/// New submenus are placed under the menu container at (0,-200,0); callers check ContainsKey
	/// first, since Dictionary.Add throws on a duplicate key.
	/// </summary>
	private void add_new_submenu(Define.UI_submenu new_submenu_index){
		GameObject new_submenu_Ob = (GameObject)GameObject.Instantiate(Resources.Load ("Prefabs/UI/Submenu/"+new_submenu_index.ToString().ToLower()));
		new_submenu_Ob.transform.SetParent(menu_container_trans);
		new_submenu_Ob.transform.localPosition = Common.set_v3(0,-200,0);
		menus.Add(new_submenu_index, new_submenu_Ob);
	}
	
	/// <summary>
	/// New popups start parked under the recycle container, out of view.
	/// </summary>
	private void add_new_popmenu(Define.UI_popmenu new_popmenu_index){
		GameObject new_popmenu_Ob = (GameObject)GameObject.Instantiate(Resources.Load ("Prefabs/UI/Popmenu/"+new_popmenu_index.ToString().ToLower()));
		new_popmenu_Ob.transform.SetParent(recycle_pop_window_container_trans);
		popmenus.Add(new_popmenu_index, new_popmenu_Ob);
	}
	
	/// <summary>
	/// Hides the previous submenu, clearing the formation when leaving the heroes formation menu.
	/// It then creates the new submenu on first use, shows it, picks the home or battle window, and
	/// opens its tutorial if the flag is still 0.
	/// </summary>
	private void load_submenu(Define.UI_submenu new_submenu_index){
		if(current_menu_obj != null){
			GameObject heroes_format_obj;
			if(menus.TryGetValue(Define.UI_submenu.Heroes_format_menu, out heroes_format_obj)){
				if(current_menu_obj == heroes_format_obj){
					home_mngr.char_mngr.clean_formation(true);
				}
			}
			current_menu_obj.SetActive(false);
		}
		
		if(!menus.ContainsKey(new_submenu_index)){
			add_new_submenu(new_submenu_index);
		}
		
		current_menu_obj = menus[new_submenu_index];
		current_menu_obj.SetActive(true);
		if(!battle_camera_locked &&
		   new_submenu_index != Define.UI_submenu.Risk_Menu &&
		   new_submenu_index != Define.UI_submenu.Bag_menu&&
		   new_submenu_index != Define.UI_submenu.map_select_menu&&
		   new_submenu_index != Define.UI_submenu.Hero_Upgrade_Menu){
			switch_to_home_window();
		}
		else{
			switch_to_battle_window();
		}
		
		if(menu_tutorial_tag[(int)new_submenu_index] == 0){
			open_tutorial("Tutorial/Menu/"+new_submenu_index.ToString().ToLower());
		}
	}

	/// <summary>
	/// The formation is set up even when Heroes_format_menu is already current, because that call
	/// comes before the early return. Re-selecting the current menu skips the button and background
	/// refresh.
	/// </summary>
	public void switch_to_submenu(Define.UI_submenu ui_index, bool need_refresh_btn = false, bool need_switch_bg = false){
		if(ui_index == Define.UI_submenu.Heroes_format_menu){
			home_mngr.char_mngr.set_formation();
		}
		
		if(current_menu_index == ui_index){
			return;
		}
		current_menu_index = ui_index;
		load_submenu(ui_index);
		if(need_refresh_btn){
			shortcut_mngr.reset_main_btn_sprite(ui_index);
		}
		if(need_switch_bg){
			home_mngr.switch_to_ui(ui_index);
		}
	}
	
	/// <summary>
	/// T must be a component on the submenu's root object; otherwise GetComponent yields nothing.
	/// </summary>
	public T switch_to_submenu_and_get_menu_manager<T>(Define.UI_submenu ui_index, bool need_refresh_btn = false, bool need_switch_bg = false){
		switch_to_submenu(ui_index, need_refresh_btn, need_switch_bg);
		return current_menu_obj.GetComponent<T>();
	}

	public static Define.UI_submenu get_current_ui(){
		return current_menu_index;
	}
	
	/// <summary>
	/// The previous top popup is moved into the recycle container, so only the top popup sits in
	/// the visible container. The cover stays hidden during manual battle, and the background
	/// trigger shows once the stack is non-empty.
	/// </summary>
	private void load_popmenu(Define.UI_popmenu pop_index, bool can_bg_close){
		if(popmenu_stack.Count > 0){
			popmenus[popmenu_stack.Peek()].transform.SetParent(recycle_pop_window_container_trans);
		}
		
		if(!popmenus.ContainsKey(pop_index)){
			add_new_popmenu(pop_index);
		}
		
		popmenus[pop_index].transform.SetParent(pop_window_container_trans);
		popmenus[pop_index].SetActive(true);
		
		popmenu_stack.Push(pop_index);
		popmenu_bg_close_stack.Push(can_bg_close);
		if(Define.is_manual_mode){
			popmenu_cover.SetActive(false);
		}
		else{
			popmenu_cover.SetActive(popmenu_stack.Count > 0);
		}
		popmenu_bg_trigger.SetActive(popmenu_stack.Count > 0);
		
		if(popmenu_tutorial_tag[(int)pop_index] == 0){
			open_tutorial("Tutorial/Popmenu/"+pop_index.ToString().ToLower());
		}
	}
	
	/// <summary>
	/// The Hero Information menu hides its hero object while popups are open; close_popmenu
	/// restores it when the stack empties.
	/// </summary>
	public T open_popmenu_and_get_manager<T>(Define.UI_popmenu pop_index, bool can_bg_close = true){
		if(current_menu_index == Define.UI_submenu.Hero_Information_Menu){
			current_menu_obj.GetComponent<Hero_information_manager>().set_hero_obj(false);
		}
		
		// Only the top is checked: reopening the top popup just returns its manager without
		// pushing it again.
		if(popmenu_stack.Count > 0 && popmenu_stack.Peek() == pop_index){
			return popmenus[popmenu_stack.Peek()].GetComponent<T>();
		}
		
		load_popmenu(pop_index, can_bg_close);
		// The static flag mirrors the top of popmenu_bg_close_stack so a background tap knows
		// whether it may close this popup.
		Popmenu_bg_trigger.can_bg_close = can_bg_close;
		return popmenus[pop_index].GetComponent<T>();
	}
	
	/// <summary>
	/// Does nothing on an empty stack. Otherwise it pops both stacks in step, restores can_bg_close
	/// from the new top, and moves that popup back into the visible container.
	/// </summary>
	public void close_popmenu(){
		if(popmenu_stack.Count == 0){
			return;
		}
		Define.UI_popmenu temp_popmenu = popmenu_stack.Pop();
		popmenu_bg_close_stack.Pop();
		if(popmenu_bg_close_stack.Count > 0) Popmenu_bg_trigger.can_bg_close = popmenu_bg_close_stack.Peek();
		popmenus[temp_popmenu].transform.SetParent(recycle_pop_window_container_trans);
		popmenus[temp_popmenu].SetActive(false);
		popmenu_cover.SetActive(popmenu_stack.Count > 0);
		popmenu_bg_trigger.SetActive(popmenu_stack.Count > 0);
		if(popmenu_stack.Count > 0){
			popmenus[popmenu_stack.Peek()].transform.SetParent(pop_window_container_trans);
		}
		else if(current_menu_index == Define.UI_submenu.Hero_Information_Menu){
			current_menu_obj.GetComponent<Hero_information_manager>().set_hero_obj(true);
		}
	}
	
	public void close_all_popmenus(){
		while(popmenu_stack.Count > 0){
			close_popmenu();
		}
	}
	
	/// <summary>
	/// Stack.Peek throws InvalidOperationException on an empty stack; check has_popmenu_active
	/// first.
	/// </summary>
	public static Define.UI_popmenu get_current_popmenu(){
		return popmenu_stack.Peek();
	}
	
	public T get_current_menu_manager<T>(){
		return current_menu_obj.GetComponent<T>();
	}
	
	public bool has_popmenu_active(){
		return popmenu_stack.Count > 0;
	}
	
	/// <summary>
	/// Resets the static menu index and popup stack and drops the cached menu references; the menu
	/// GameObjects are not destroyed here.
	/// </summary>
	public void clean_all(){
		current_menu_index = Define.UI_submenu.KNULL;
		popmenu_stack.Clear();
		menus.Clear();
		popmenus.Clear();
		battle_mngr.combat_mngr.clean_all();
	}

	
	/// <summary>
	/// Shows the PVP info, then slides the mask to -420 in 0.1 s and to -1080 in 0.3 s before
	/// hiding the village UI and unblocking input.
	/// </summary>
	public void slider_to_pvp()
	{
		click_blocker.SetActive(true);
		pvp_info_mngr.gameObject.SetActive(true);
		battle_mngr.switch_to_manual_battle_mode(false);
		panel_mask_trans.DOLocalMoveY(-420, 0.1f).OnComplete(() => {
			panel_mask_trans.DOLocalMoveY(-1080, 0.3f).OnComplete(() => {
				disable_village_ui();
				click_blocker.SetActive(false);
			}).SetEase(Ease.Linear);
		}).SetEase(Ease.Linear);
	}

	/// <summary>
	/// Reverse slide: the mask is re-enabled and goes to -420 in 0.3 s, where the loading bar and
	/// auto battle start. It then goes to -200 in 0.1 s, and only then are the PVP flags cleared
	/// and the home window restored.
	/// </summary>
	public void slider_to_pve()
	{
		click_blocker.SetActive(true);
		panel_mask_trans.gameObject.SetActive(true);
		panel_mask_trans.DOLocalMoveY(-420, 0.3f).OnComplete(() => {
			panel_mask_trans.DOLocalMoveY(-200, 0.1f).OnComplete(() => {
				pvp_info_mngr.gameObject.SetActive(false);
				click_blocker.SetActive(false);
				if (PVPSwitchComplete != null)
				{
					PVPSwitchComplete();
				}
					temply_fobidon_lay_down = false;
					Define.is_pvp_fighting = false;
					switch_to_home_window();
					battle_mngr.switch_to_pve();
			}).SetEase(Ease.Linear);
			loading_obj.transform.DOMoveY(0, 0.4f);
			battle_mngr.switch_to_auto_battle_mode();
		}).SetEase(Ease.Linear);
	}
	
	/// <summary>
	/// Clears the boss list and enters manual mode at once, so the orientation check and popup
	/// cover respond during the slide. The loading bar moves to -220 and the boss track plays.
	/// </summary>
	public void switch_to_manual_battle_mode()
	{
        Define.current_boss.Clear();
		click_blocker.SetActive(true);
		Define.is_manual_mode = true;
		manual_battle_obj.SetActive(true);
		loading_obj.transform.DOMoveY(-220, 0.4f);
		battle_mngr.switch_to_manual_battle_mode(true);
		manual_mngr.switch_to_manual_battle_mode();
		Audio_manager.Ins().set_battle_audio_clip("boss_normal", 0.5f);
		panel_mask_trans.DOLocalMoveY(-420, 0.1f).OnComplete(() => {
			panel_mask_trans.DOLocalMoveY(-1080, 0.3f).OnComplete(() => {
				disable_village_ui();
				click_blocker.SetActive(false);
			}).SetEase(Ease.Linear);
		}).SetEase(Ease.Linear);
	}
	/// <summary>
	/// Leaves manual mode with the same two-stage slide as slider_to_pve. At the midpoint it
	/// restarts auto battle, resets the Risk_Menu button and restores the age-based battle track.
	/// </summary>
	public void switch_to_auto_battle_mode()
	{
		battle_mngr.combat_mngr.clean_all_clouds();
		click_blocker.SetActive(true);
		Define.is_manual_mode = false;
		panel_mask_trans.gameObject.SetActive(true);
		panel_mask_trans.DOLocalMoveY(-420, 0.3f).OnComplete(() => {
			panel_mask_trans.DOLocalMoveY(-200, 0.1f).OnComplete(() => {
				disable_manual_battle_ui();
				click_blocker.SetActive(false);
				if (SwitchComplete != null)
				{
					SwitchComplete();
				}
			}).SetEase(Ease.Linear);
			loading_obj.transform.DOMoveY(0, 0.4f);
			battle_mngr.switch_to_auto_battle_mode();
			manual_mngr.switch_to_auto_battle_mode();
			shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Risk_Menu);
			
			if (Define.panel_age == Define.Tribe_age.Medieval_Age){
				Audio_manager.Ins ().set_battle_audio_clip("battle_2", 0.5f);
			}else{
				Audio_manager.Ins().set_battle_audio_clip("battle", 0.5f);
			}
		}).SetEase(Ease.Linear);
	}
	
	/// <summary>
	/// The map reload waits 0.4 s, which equals the 0.3 s + 0.1 s slide started by
	/// switch_to_auto_battle_mode.
	/// </summary>
	public void exit_maunul_mode_and_reload_map(){
		switch_to_auto_battle_mode();
		StartCoroutine(reload_map());
	}
	
	IEnumerator reload_map(){
		yield return new WaitForSeconds(0.4f);
		battle_mngr.switch_map(false);
	}
	
	/// <summary>
	/// The flag always changes, but the overlay is only toggled if the matching camera is active.
	/// Otherwise switch_to_battle_window or switch_to_home_window applies the flag when that view
	/// is shown.
	/// </summary>
	public void open_curtain(){
		is_show_loading = false;
		if(battle_mngr.camera.activeSelf){
			loading_obj.SetActive(false);
		}
	}
	public void close_curtain(){
		is_show_loading = true;
		if(battle_mngr.camera.activeSelf){
			loading_obj.SetActive(true);
		}
	}
	public void open_curtain_at_home(){
		is_home_loading = false;
		if(home_mngr.camera.activeSelf){
			loading_obj.SetActive(false);
		}
	}
	public void close_curtain_at_home(){
		is_home_loading = true;
		if(home_mngr.camera.activeSelf){
			loading_obj.SetActive(true);
		}
	}
	
	public void switch_to_pvp(){
		click_blocker.SetActive(true);
		Define.is_pvp_fighting = true;
		switch_to_battle_window();
		battle_mngr.switch_to_pvp();
	}
	/// <summary>
	/// Restores normal game speed before the slide, since DOTween tweens run on scaled time by
	/// default.
	/// </summary>
	public void switch_to_pve(){
		Time.timeScale = 1;
		slider_to_pve();
	}
	
	/// <summary>
	/// Shows the battle camera and disables home raycasting so taps do not reach the home scene;
	/// the loading overlay follows is_show_loading.
	/// </summary>
	private void switch_to_battle_window(){
		battle_mngr.camera.SetActive(true);
		home_mngr.camera.SetActive(false);
		home_mngr.home_raycaster.enabled = false;
		loading_obj.SetActive(is_show_loading);
		Audio_manager.Ins().switch_to_battle();
	}
	
	/// <summary>
	/// Mirror of switch_to_battle_window; the loading overlay follows is_home_loading.
	/// </summary>
	private void switch_to_home_window(){
		battle_mngr.camera.SetActive(false);
		home_mngr.camera.SetActive(true);
		home_mngr.home_raycaster.enabled = true;
		loading_obj.SetActive(is_home_loading);
		Audio_manager.Ins().switch_to_village();
	}
	
	public bool is_loading_map(){
		return is_show_loading;
	}

	public bool is_loading_home_bg(){
		return is_home_loading;
	}
	
	public bool is_lay_down_device(){
		return is_lay_down;
	}

	public void set_temply_forbidon_lay_down(bool temply_forbidon){
		temply_fobidon_lay_down = temply_forbidon;
	}

	/// <summary>
	/// Builds "&lt;color=#260303&gt;\n" + localized text + "&lt;/color&gt;" for allies, or #570000
	/// for enemies. The text is shown only in manual battle or PVP and is dropped otherwise.
	/// </summary>
	public void show_battle_info(string role_name, string skill_key, bool is_ally){
		string skill_info = "\n" + Language_manager.get_value_with_inserted_parameter_value(Define.string_type.Skill, skill_key, role_name);
		skill_info += "</color>";
		if(is_ally){
			skill_info = "<color=#260303>" + skill_info;
		}
		else{
			skill_info = "<color=#570000>" + skill_info;
		}
		if(Define.is_manual_mode){
			manual_mngr.show_text(skill_info);
		}
		else if(Define.is_pvp_fighting){
			pvp_info_mngr.show_text(skill_info);
		}
	}
	
	private void disable_village_ui(){
		panel_mask_trans.gameObject.SetActive(false);
	}

	private void disable_manual_battle_ui(){
		manual_battle_obj.SetActive(false);
	}
	
	private void set_shortcut_container_trans_visable(bool state){
		shortcut_container_trans.gameObject.SetActive(state);
	}

	public void set_main_menu_state(){
		shortcut_mngr.set_main_menu_state();
	}

	/// <summary>
	/// Each call creates a new conversation object under the event container and starts it in
	/// finish or normal mode.
	/// </summary>
	public void add_new_event_conversation(int event_index, bool event_finish){
		GameObject conversation = (GameObject)GameObject.Instantiate(Resources.Load ("Prefabs/UI/Event/Event_Conversation"));
		conversation.transform.SetParent(event_conversation_container_trans);
		conversation.transform.localPosition = Common.set_v3(0,0,0);
		Conversation_manager con_ctl = conversation.GetComponent<Conversation_manager>();
		
		if(event_finish){
			con_ctl.finish_conversation_start(event_index);
		}
		else{
			con_ctl.normal_conversation_start(event_index);
		}
	}
    //更新界面数据
    public void refresh_date()
    {
        GoldCountText.text = Common.convert_int_to_string(Game_Data.tribe.gold);
        ExpCountText.text = Common.convert_int_to_string(Game_Data.tribe.exp);
        DiamondsCountText.text = Common.convert_int_to_string(Game_Data.tribe.diamond);
        BeliefCountText.text = Common.convert_int_to_string(Game_Data.tribe.faith);
    }

	public void on_move(Vector2 v){
		if(JoyStick_Move != null){
			JoyStick_Move(v);
		}
	}
	
	public void on_move_end(){
		if(JoyStick_MoveEnd != null){
			JoyStick_MoveEnd(Vector2.zero);
		}
	}

	#region MyRegion
	/// <summary>
	/// Shows a text tip for 2 s.
	/// </summary>
	public void timeout_tip()
	{
		GameObject tip = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/UI/Tips/TextTip");
		Text_tip text_tip = tip.GetComponent<Text_tip>();
		string str = "请求超时！";
		text_tip.init(str, 2f);
	}
	/// <summary>
	/// timer counts seconds since set_send_state while send_state is true.
	/// </summary>
	private float timer;
	private bool send_state;
	public void set_send_state()
	{
		timer = 0;
		send_state = true;
	}
	public void stop_send_state()
	{
		timer = 0;
		send_state = false;
	}
	/// <summary>
	/// If stop_send_state is not called within Define.TIMEOUT seconds, shows the timeout tip and
	/// sets has_call_back, so later requests are no longer held back.
	/// </summary>
	private void send_update()
	{
		if (send_state)
		{
			timer += Time.deltaTime;
			if (timer >= Define.TIMEOUT)
			{
				timer = 0;
				timeout_tip();
				Define.has_call_back = true;
				send_state = false;
			}
		}
	}
	#endregion
	//打开胜利的提示层
	public void open_pvp_win_layer(int winpoint){
		Pvp_Win_layer.SetActive(true);
		Pvp_Win_manager pvp_Win_manager = Pvp_Win_layer.GetComponent<Pvp_Win_manager>();
		pvp_Win_manager.init(winpoint);
	}
	//打开失败的提示层
	public void open_pvp_lose_layer(int winpoint){
		Pvp_Lose_layer.SetActive(true);
		Pvp_Lose_manager pvp_Lose_manager = Pvp_Lose_layer.GetComponent<Pvp_Lose_manager>();
		pvp_Lose_manager.init(winpoint);
	}
	//打开团灭提示层
	public void open_tuan_mie_layer(){
		tuanmie_layer.SetActive(true);
	}
    private bool isFocusState = false;
    /// <summary>
    /// The handler ignores the focus argument and flips isFocusState on each call, so the first,
    /// third and later odd calls are treated as gaining focus. Those calls repeat the army check
    /// from Start.
    /// </summary>
    void OnApplicationFocus()
    {
        isFocusState = !isFocusState;
        if (isFocusState)
        {
            foreach (int i in Game_Data.the_army_hero_index)
            {
                int type = Game_Data.heroes[i].type;
                if (type >= 37 && type <= 41)
                {
                }
                else
                {
                    StartCoroutine(try_apply_line());
                    break;
                }
            }
        }
    }

	/// <summary>
	/// Goes back to login if more than 7200 s have passed since Define.active_time; for example,
	/// 7260 s does. Otherwise it waits 0.3 s, then checks each frame until no request is pending,
	/// and then sends.
	/// </summary>
	IEnumerator try_apply_line()
    {
        TimeSpan ts = DateTime.Now - Define.active_time;
        if (ts.TotalSeconds > 7200)
        {
            backto_login();
            yield break;
        }
            yield return new WaitForSeconds(0.3f);
            while (!Define.has_call_back)
            {
                yield return null;
            }
			apply_line();
    }

	/// <summary>
	/// Checks has_call_back again, sends action 1064 with GetOffLineRewardCallClick as the
	/// callback, marks a request pending, and starts the timeout timer.
	/// </summary>
	private void apply_line()
	{
		if (!Define.has_call_back)
		{
			return;
		}
		
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send(1064, GetOffLineRewardCallClick, null, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}

	/// <summary>
	/// A non-empty MSG opens the offline popup with the minutes and message. has_call_back and the
	/// timer are reset in every case.
	/// </summary>
	void GetOffLineRewardCallClick(ActionResult actionResult)
	{
		string MSG = actionResult["MSG"].ToString();
		string time = actionResult["mins"].ToString();

        if (!MSG.Equals(string.Empty))
        {
			Lixian_pop_menu_manager manager = Define.UI_Root_mngr.open_popmenu_and_get_manager<Lixian_pop_menu_manager> (Define.UI_popmenu.lixian_popmenu, true);
			manager.init(time, MSG);
        }
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
	}

	/// <summary>
	/// CancelInvoke stops repeated enables from queuing delay more than once.
	/// </summary>
	void OnEnable()
	{
		CancelInvoke("delay");
		Invoke("delay", 0.05f);
	}
	/// <summary>
	/// Checks five menus in turn; each unlocked menu whose tutorial is not done gets its tutorial,
	/// so more than one can start in a single call. Some first reset the main menu or close popups.
	/// Input is unblocked at the end.
	/// </summary>
	void delay()
	{
		if (Common.get_menu_state(Define.UI_submenu.pvp_main_menu))
		{
			if (!TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.Pvp_Tutoral))
			{
				Define.UI_Root_mngr.set_main_menu_state();
				TutoralManager.getInstance().show_tutoral_bytype (Define.Tutoral_Type.Pvp_Tutoral);
			}
		}
		if (Common.get_menu_state(Define.UI_submenu.Fish_menu))
		{
			if (!TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.FishingTutoral))
			{
				Define.UI_Root_mngr.set_main_menu_state();
				TutoralManager.getInstance().show_tutoral_bytype(Define.Tutoral_Type.FishingTutoral);
			}
		}
		if (Common.get_menu_state(Define.UI_submenu.Gods_Menu))
		{
			if (!TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.God_Tutoral))
			{
				Define.UI_Root_mngr.close_all_popmenus();
				TutoralManager.getInstance().show_tutoral_bytype(Define.Tutoral_Type.God_Tutoral);
			}
		}
		if (Common.get_menu_state(Define.UI_submenu.Totem_Hecheng_menu))
		{
			if (!TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.Totem_Tutoral))
			{
				TutoralManager.getInstance().show_tutoral_bytype(Define.Tutoral_Type.Totem_Tutoral);
			}
		}

		if (Common.get_menu_state(Define.UI_submenu.Field_Menu))
		{
			if (!TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.FieldTutoral))
			{
				Define.UI_Root_mngr.close_all_popmenus();
				Define.UI_Root_mngr.set_main_menu_state();
				TutoralManager.getInstance().show_tutoral_bytype(Define.Tutoral_Type.FieldTutoral);
			}
		}
		click_blocker.SetActive(false);
	}
	//退出游戏返回登陆界面
	public void backto_login()
	{
		click_blocker.SetActive(true);
		Define.has_call_back = true;
		Define.is_exiting = true;
		Define.UI_Root_mngr.clean_all();
		TutoralManager.getInstance().close();
		NetWriter.setSessionID(string.Empty);
		Application.LoadLevel("login");
	}
	/// <summary>
	/// Each currency keeps a pair of queues: pending amounts and their floating texts. Every tween
	/// lasts 1 s, so they finish in start order, and each completion dequeues the matching oldest
	/// pair.
	/// </summary>
	Queue<int> gold_change_value = new Queue<int>();
	Queue<int> exp_change_value = new Queue<int>();
	Queue<int> diamond_change_value = new Queue<int>();
	Queue<int> faith_change_value = new Queue<int>();
	Queue<GameObject> gold_txt_obj = new Queue<GameObject>();
	Queue<GameObject> exp_txt_obj = new Queue<GameObject>();
	Queue<GameObject> diamond_txt_obj = new Queue<GameObject>();
	Queue<GameObject> faith_txt_obj = new Queue<GameObject>();
	/// <summary>
	/// A positive amount is credited only when its 1 s floating text finishes. Zero or negative
	/// amounts apply at once and are clamped to 0; for example, 50 gold with v=-80 gives -30, which
	/// becomes 0.
	/// </summary>
	public void add_gold(int v)
	{
		if (v > 0)
		{
			gold_change_value.Enqueue(v);
			GameObject txt = add_float_txt(Common.set_v2(-220, -30), v);
			gold_txt_obj.Enqueue(txt);
			txt.transform.DOLocalMoveY(0, 1f).SetEase(Ease.Linear).OnComplete(() => {
				Game_Data.tribe.gold += gold_change_value.Dequeue();
				GoldCountText.text = Common.convert_int_to_string(Game_Data.tribe.gold);
				GameObject.Destroy(gold_txt_obj.Dequeue());
			});
		}
		else
		{
			Game_Data.tribe.gold += v;
			if (Game_Data.tribe.gold < 0)
			{
				Game_Data.tribe.gold = 0;
			}
			GoldCountText.text = Common.convert_int_to_string(Game_Data.tribe.gold);
		}
	}
	
	/// <summary>
	/// Same flow as add_gold for experience, with its text at x=-60.
	/// </summary>
	public void add_exp(int v)
	{
		if (v > 0)
		{
			exp_change_value.Enqueue(v);
			GameObject txt = add_float_txt(Common.set_v2(-60, -30), v);
			exp_txt_obj.Enqueue(txt);
			txt.transform.DOLocalMoveY(0, 1f).SetEase(Ease.Linear).OnComplete(() => {
				Game_Data.tribe.exp += exp_change_value.Dequeue();
				ExpCountText.text = Common.convert_int_to_string(Game_Data.tribe.exp);
				GameObject.Destroy(exp_txt_obj.Dequeue());
			});
		}
		else
		{
			Game_Data.tribe.exp += v;
			if (Game_Data.tribe.exp < 0)
			{
				Game_Data.tribe.exp = 0;
			}
			ExpCountText.text = Common.convert_int_to_string(Game_Data.tribe.exp);
		}
	}

	/// <summary>
	/// Same flow as add_gold for diamonds, with its text at x=100.
	/// </summary>
	public void add_diamond(int v)
	{
		if (v > 0)
		{
			diamond_change_value.Enqueue(v);
			GameObject txt = add_float_txt(Common.set_v2(100, -30), v);
			diamond_txt_obj.Enqueue(txt);
			txt.transform.DOLocalMoveY(0, 1f).SetEase(Ease.Linear).OnComplete(() => {
				Game_Data.tribe.diamond += diamond_change_value.Dequeue();
				DiamondsCountText.text = Common.convert_int_to_string(Game_Data.tribe.diamond);
				GameObject.Destroy(diamond_txt_obj.Dequeue());
			});
		}
		else
		{
			Game_Data.tribe.diamond += v;
			if (Game_Data.tribe.diamond < 0)
			{
				Game_Data.tribe.diamond = 0;
			}
			DiamondsCountText.text = Common.convert_int_to_string(Game_Data.tribe.diamond);
		}
	}

	/// <summary>
	/// Only positive amounts are handled; zero or negative v changes nothing.
	/// </summary>
	public void add_faith(int v)
	{
		if (v > 0)
		{
			faith_change_value.Enqueue(v);
			GameObject txt = add_float_txt(Common.set_v2(260, -30), v);
			faith_txt_obj.Enqueue(txt);
			txt.transform.DOLocalMoveY(0, 1f).SetEase(Ease.Linear).OnComplete(() => {
				Game_Data.tribe.faith += faith_change_value.Dequeue();
				BeliefCountText.text = Common.convert_int_to_string(Game_Data.tribe.faith);
				GameObject.Destroy(faith_txt_obj.Dequeue());
			});
		}
	}

	/// <summary>
	/// The text fades out over 0.8 s, before the caller's 1 s rise ends; the caller destroys it.
	/// </summary>
	private GameObject add_float_txt(Vector2 pos, int v)
	{
		GameObject tip = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/float_txt");
		tip.transform.SetParent(warehouse_trans);
		tip.transform.localPosition = pos;
		Text txt = tip.GetComponent<Text>();
		txt.text = "+" + v.ToString();
		txt.DOFade(0, 0.8f);
		return tip;
	}

	/// <summary>
	/// Runs only while the age value is below 2. The age increments immediately, and input stays
	/// blocked until age_change finishes.
	/// </summary>
	public void age_advance(){
		if((int)Game_Data.tribe.age < 2){
			Game_Data.tribe.age += 1;
			click_blocker.SetActive(true);
			StartCoroutine(age_change());
		}
	}
	
	/// <summary>
	/// Timeline: 0.5 s, close the mask, then 2 s. The submenu and background are rebuilt while the
	/// screen is covered, followed by 0.5 s and then the story.
	/// </summary>
	IEnumerator age_change(){
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/UI/age_mask"));
		go.transform.SetParent(cover_all_trans);
		Age_mask age_mask = go.GetComponent<Age_mask>();
		yield return new WaitForSeconds(0.5f);
		age_mask.close_curtain();
		yield return new WaitForSeconds(2f);
		switch_to_submenu(Define.UI_submenu.Op_Menu, true, true);
		// panel_age must be updated before refresh_main_menu_bg, which builds the prefab name and
		// audio clips from it.
		Define.panel_age = Game_Data.tribe.age;
		PlayerPrefs.SetInt("Panel_Age", (int)Define.panel_age);
		home_mngr.reset_home_age();
		refresh_main_menu_bg();
		yield return new WaitForSeconds(0.5f);
		age_mask.show_story();
		// The story shows for 0.05 s per character plus 2 s, with at least 10 s; for example, 100
		// characters gives 7 s, raised to 10, and 300 characters gives 17 s.
		float time = Language_manager.get_value(Define.string_type.Ui, "story_"+Game_Data.tribe.age.ToString().ToLower()).Length * 0.05f + 2;
		time = Mathf.Max(time, 10);
		yield return new WaitForSeconds(time);
		age_mask.open_curtain();
		yield return new WaitForSeconds(2f);
		click_blocker.SetActive(false);
	}
}
