/*
 * Drives the friends screen, which shows either the player's friend list or the pending friend
 * requests in one shared pool of row objects. Opening the screen first asks the server for
 * requests. The reply either shows them or, when auto mode is on and none are pending, goes on to
 * fetch and show the friend list. Every server call goes through the same gate: it returns early
 * while Define.has_call_back is false, otherwise clears it and starts the timeout timer, and its
 * callback sets it back and stops the timer. The selected friend's name and the clicked request
 * row are kept in fields between a click and its server reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model.DataModel;
using Model.DecoratorModel;
using Model.Interface;
using DG.Tweening;
using ProtoBuf;
using UnityEngine.UI;
using System;
public class Friend_menu_manager : MonoBehaviour 
{
	/// <summary>
	/// Pool of row objects shared by both views. Rows are reused and hidden rather than destroyed,
	/// and the list grows only when a longer list needs more rows than it holds.
	/// </summary>
	List<GameObject> current_list = new List<GameObject>();
	/// <summary>
	/// Role name of the friend whose icon or visit button was last clicked; the PVE and fields
	/// requests send it, and their callbacks read it again when the reply arrives.
	/// </summary>
	string current_select_name = string.Empty;
	public GameObject tag_list_light;
	public GameObject tag_list_dark;
	public GameObject tag_delete_light;
	public GameObject tag_delete_dark;
	public Text friends_count;
	// 当前是查看好友列表还是查看好友申请列表
	private Define.Friend_Menu_Type currentType;
	public GameObject top_arrow;
	public GameObject bottom_arrow;
	public RectTransform grid_rect;
	public RectTransform scroll_rect;
	public Text NoFriendsText;
	/// <summary>
	/// Row prefab, loaded from Resources the first time the pool must grow and then kept for later
	/// growth.
	/// </summary>
	GameObject friend_element;

	/// <summary>
	/// Request row whose agree or reject button was last clicked; the matching reply callback hides
	/// this row.
	/// </summary>
	friend_item current_item ;

	/// <summary>
	/// Pending request count taken when the request list arrives; each agree or reject reply lowers
	/// it by one and sets the red-dot flag from it.
	/// </summary>
	int apply_count;

	/// <summary>
	/// When true, an empty request list makes the screen fall through to the friend list; the
	/// request tab button clears it so that an empty request list is still shown.
	/// </summary>
	bool is_auto_apply;

	void Awake()
	{
	}	

	void Start () {
	
	}

    /// <summary>
    /// Each time the menu is enabled it starts in auto mode and asks for requests first; if a call
    /// is already pending, the gate makes this do nothing.
    /// </summary>
    void OnEnable()
    {

        is_auto_apply = true;
        applay_request_friends();

    }


	/// <summary>
	/// Fills the pool from Game_Data.friends_list: updates the count label and grid height, hides
	/// every row, waits a frame, then activates one row per friend, reusing pooled rows and
	/// creating more only when the friends outnumber the pool.
	/// </summary>
	IEnumerator init_friend_list()
	{
		int count = Game_Data.friends_list.Count;
		
		// Shown as count over maximum, so 12 friends reads "12/" followed by
		// Define.Max_Friends_Count.
		friends_count.text = count.ToString() + "/" + Define.Max_Friends_Count.ToString();
		change_grid_size(count);
		
		// 当好友数量为0时，显示"无好友信息"
		if ( count <= 0)
		{
			NoFriendsText.gameObject.SetActive(true);
			NoFriendsText.text = Language_manager.get_value(Define.string_type.Tip,"no_friends");
		}
		else
		{
			NoFriendsText.gameObject.SetActive(false);
		}
		
		
		
		for ( int a = 0 ; a < current_list.Count ; ++a )
		{
			GameObject tmp_go = current_list[a];
			tmp_go.SetActive(false);
		}
		
		// Rows are refilled from the next frame on, after all of them have been hidden.
		yield return null;
		// 如果好友数量小于当前显示数量
		if ( count <= current_list.Count )
		{
			int b = 0;
			foreach ( FriendsData tmp_data in Game_Data.friends_list.Values )
			{
				GameObject tmp_go = current_list[b];
				friend_item tmp_info = tmp_go.GetComponent<friend_item>();
				tmp_go.SetActive(true);				
				
				
				// Time since the friend's last login is reduced to its largest non-zero unit: days
				// if any, else hours, else minutes with a floor of 1. So 2 h 30 min gives "2" plus
				// the hour suffix, and 20 seconds gives "1" plus the minute suffix.
				TimeSpan tmp_span = DateTime.Now - tmp_data.LoginDateTime ;
				int days = tmp_span.Days;
				int hour = tmp_span.Hours;
				int min = tmp_span.Minutes;
				
				string online_time_info = string.Empty ;
				
				if( days > 0 )
				{
					online_time_info = days.ToString()+Language_manager.get_value(Define.string_type.Tip,"befor_day_online");
				}
				else if ( hour > 0 )
				{
					online_time_info = hour.ToString()+Language_manager.get_value(Define.string_type.Tip,"befor_hour_online");
				}
				else
				{
					min = min < 1 ? 1 : min ;
					online_time_info = min.ToString()+Language_manager.get_value(Define.string_type.Tip,"befor_min_online");
				}
				
				// Removing each handler before adding it keeps a reused row from collecting a
				// second copy of the same handler across refreshes.
				MyButton.Get(tmp_info.icon_img.gameObject).onClick -= head_icon_click;
				MyButton.Get(tmp_info.icon_img.gameObject).onClick += head_icon_click;
				MyButton.Get(tmp_info.btn_vist).onClick -= vist_friend_click;
				MyButton.Get(tmp_info.btn_vist).onClick += vist_friend_click;
				
				Common.setButtonEventListener(tmp_info.icon_img.gameObject);
				Common.setButtonEventListener(tmp_info.btn_vist);
				tmp_info.init(tmp_data.RoleName,tmp_data.HeadImg,online_time_info,Define.Friend_Menu_Type.FriendListMenu);
				
				b++;
				// This yields only when the fifth row has been set up, so rows 1 to 5 are filled
				// in one frame and all later rows in the next.
				if( b == 5 )
				{
					yield return null;
				}
				
			}
		}
		else
		{
			// The pool is too small here. The first rows come from the pool, and the rest are
			// instantiated under the grid and appended to current_list so that later refreshes can
			// reuse them.
			int b = 0;
			foreach ( FriendsData tmp_data in Game_Data.friends_list.Values )
			{
				friend_item tmp_info = null;
				
				if ( b < current_list.Count )
				{
					GameObject tmp_go = current_list[b];
					tmp_go.SetActive(true);
					tmp_info = tmp_go.GetComponent<friend_item>();
					// On reused rows this branch re-registers only the visit handler; their icon
					// handler is whatever an earlier fill left on them.
					MyButton.Get(tmp_info.btn_vist).onClick -= vist_friend_click;
					MyButton.Get(tmp_info.btn_vist).onClick += vist_friend_click;
					Common.setButtonEventListener(tmp_info.btn_vist);
				}
				else
				{
					if ( friend_element == null )
						friend_element = Resources.Load("Prefabs/UI/friend_element") as GameObject;
					
					GameObject tmp_go = GameObject.Instantiate(friend_element) as GameObject;
					tmp_go.transform.SetParent(grid_rect);
					tmp_info = tmp_go.GetComponent<friend_item>();
					current_list.Add(tmp_go);
					
					MyButton.Get(tmp_info.icon_img.gameObject).onClick -= head_icon_click;
					MyButton.Get(tmp_info.icon_img.gameObject).onClick += head_icon_click;
					
					MyButton.Get(tmp_info.btn_vist).onClick -= vist_friend_click;
					MyButton.Get(tmp_info.btn_vist).onClick += vist_friend_click;
					
					Common.setButtonEventListener(tmp_info.icon_img.gameObject);
					Common.setButtonEventListener(tmp_info.btn_vist);
				}
				
				TimeSpan tmp_span = DateTime.Now - tmp_data.LoginDateTime ;
				int days = tmp_span.Days;
				int hour = tmp_span.Hours;
				int min = tmp_span.Minutes;
				
				string online_time_info = string.Empty ;
				
				if( days > 0 )
				{
					online_time_info = days.ToString()+Language_manager.get_value(Define.string_type.Tip,"befor_day_online");
				}
				else if ( hour > 0 )
				{
					online_time_info = hour.ToString()+Language_manager.get_value(Define.string_type.Tip,"befor_hour_online");
				}
				else
				{
					min = min < 1 ? 1 : min ;
					online_time_info = min.ToString()+Language_manager.get_value(Define.string_type.Tip,"befor_min_online");
				}
				
				tmp_info.init(tmp_data.RoleName,tmp_data.HeadImg,online_time_info,Define.Friend_Menu_Type.FriendListMenu);
				
				b++;
				if( b == 5 )
				{
					yield return null;
				}
				
				
			}
		}
		
		yield return null;
		
	}

	/// <summary>
	/// Friend list tab: fetches the first page of friends from the server, and the callback shows
	/// it.
	/// </summary>
	public void btn_friend_list_OnClick()
	{
		apply_friends();
	}
	
	/// <summary>
	/// Request tab: with auto mode off, the reply always shows the request list, even when it is
	/// empty.
	/// </summary>
	public void btn_friend_del_OnClick()
	{
		is_auto_apply = false;
		applay_request_friends() ;
		
	}
	

    /// <summary>
    /// Destroys every pooled row and empties the pool, so the next fill has to instantiate all rows
    /// again.
    /// </summary>
    void remove()
	{
		for ( int a = 0 ; a < current_list.Count ; a++ )
		{
			Destroy(current_list[a]);
		}
		
		current_list.Clear();
	}

    /// <summary>
    /// Each tab has a lit and a dark object, and exactly one of the pair is active.
    /// </summary>
    void set_list_tag(bool state)
	{
		tag_list_light.SetActive(state);
		tag_list_dark.SetActive(!state);
	}

	void set_delete_tag(bool state)
	{
		tag_delete_light.SetActive(state);
		tag_delete_dark.SetActive(!state);
	}

	public void add_friend_menu()
	{
		apply_recommendfriends() ;
	}
	
	
	/// <summary>
	/// Asks the server for recommended friends; the callback opens the friend search popup and
	/// releases the gate.
	/// </summary>
	void apply_recommendfriends()
	{
		if (!Define.has_call_back)
		{
			return;
		}
		
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true );
		Net.Instance.Send(1090, GetRecommendFriendsCallback, null, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();

	}

	void GetRecommendFriendsCallback( ActionResult actionResult )
	{
		Friend_Search_popmenu_manager tmp_mgr = Define.UI_Root_mngr.open_popmenu_and_get_manager<Friend_Search_popmenu_manager>(Define.UI_popmenu.friend_search_popmenu,true);

		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
	}

	/// <summary>
	/// Sizes the grid for at least 6 rows of 88 units with 4-unit gaps. With 3 friends it is still
	/// 6*88+5*4 = 548; with 10 friends it is 880+36 = 916. The grid is then moved by half the
	/// difference between the viewport and grid heights.
	/// </summary>
	void change_grid_size( int count )
	{
		if ( count < 6 )
		{
			count = 6;
		}
		
		grid_rect.sizeDelta = new Vector2(416,88 * count + (count - 1) * 4);
		grid_rect.localPosition = new Vector3(0,(scroll_rect.rect.height - grid_rect.rect.height) / 2);
	}

	/// <summary>
	/// Leaving the screen is refused while a server call is pending.
	/// </summary>
	public void back_to_op_menu()
	{
		if (!Define.has_call_back)
        {
            return;
        }

        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Op_Menu, false, false);
	}

	/// <summary>
	/// Shows the bottom arrow unless the grid has moved past half the amount by which it is taller
	/// than the viewport.
	/// </summary>
	public void scroll_rect_value_changed()
	{
		bottom_arrow.SetActive(true);
		
		if ( grid_rect.localPosition.y < ( scroll_rect.rect.height - grid_rect.rect.height) / 2 )
		{
		}
		
		
		if ( grid_rect.localPosition.y > (grid_rect.rect.height - scroll_rect.rect.height) / 2 )
		{
			bottom_arrow.SetActive(false);
		}
	}

	/// <summary>
	/// The clicked icon's parent carries the row's friend_item, which gives the role name that the
	/// PVE request sends.
	/// </summary>
	void head_icon_click( GameObject go )
	{
		friend_item tmp_item = go.transform.parent.GetComponent<friend_item>();
		current_select_name = tmp_item.role_name;
		apply_friend_pve() ;

	}

	void apply_friend_pve()
	{
		if (!Define.has_call_back)
		{
			return;
		}
		ActionParam param = new ActionParam();
		string tmp_name = current_select_name;
		Debug.Log("查看好友PVE队列= Name "+tmp_name);
		param["roleName"] = tmp_name ;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream , true);
		Net.Instance.Send(1073, SearchFriendPVECallback, param, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}


	 void SearchFriendPVECallback( ActionResult actionResult)
	{
		Debug.Log("SearchFriendPVECallback");

		// The selected name is stored as the target before the popup reads friends_list with it.
		// If that name is not a key in friends_list, no popup is opened.
		Game_Data.pvp_friend_target_id = current_select_name;
		goto_info_pop_menu() ;

		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
	}

	void vist_friend_click(GameObject go)
	{
		friend_item tmp_item = go.transform.parent.GetComponent<friend_item>();
		
		current_select_name = tmp_item.role_name;
		apply_friend_fields_info() ;
	}

	/// <summary>
	/// Sends the selected name to ask for that friend's lands; the reply builds the field data and
	/// opens the friend's field menu.
	/// </summary>
	void apply_friend_fields_info()
	{
		if (!Define.has_call_back)
		{
			return;
		}
		
		ActionParam param = new ActionParam();
		
		param["roleName"] = current_select_name;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream , true);
		Net.Instance.Send(1076, GetRoleLandsInfosCallClick, param, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}

	 /// <summary>
	 /// Rebuilds Game_Data.friend_fields as 6 locked fields, then overwrites them in order with the
	 /// land data in GameSetting.Instance.Friend_LandsData; fields with no land entry stay locked.
	 /// </summary>
	 void GetRoleLandsInfosCallClick ( ActionResult actionResult)
	{
		Game_Data.friend_fields.Clear();
		for( int a = 0 ; a < 6 ; ++ a )
		{
			Field tmp_field = new Field();
			tmp_field.state = Define.Field_state.kLocked;
			Game_Data.friend_fields.Add(tmp_field);
		}
		
		int field_index = 0;

		foreach( int index in GameSetting.Instance.Friend_LandsData.Keys )
		{
			LandData tmp_land = GameSetting.Instance.Friend_LandsData[index];
			
			Field tmp_field = Game_Data.friend_fields[field_index];
			tmp_field.seed_id = tmp_land.SeedId;
			tmp_field.harvest_time = DateTime.Now + tmp_land.NeedTime ;
			// Seed id 0 marks an empty field. Otherwise the plant's grow_time is taken as whole
			// hours, and a remaining time of zero or less means ready to harvest, while anything
			// else means still growing.
			if ( tmp_land.SeedId == 0)
			{	
				tmp_field.state = Define.Field_state.kSeed;
			}
			else
			{
				int grow_time = Base_Data.plant[tmp_land.SeedId].grow_time;
				int hour = grow_time ;
				int min = 0 ;
				
				tmp_field.need_growing_time = new TimeSpan(hour,min,0) ;
				
				if ( tmp_land.NeedTime <= TimeSpan.Zero )
				{
					Game_Data.friend_fields[field_index].state = Define.Field_state.kHarvest;
				}
				else
				{
					Game_Data.friend_fields[field_index].state = Define.Field_state.kSpeedUp;
				}
			}
			
			field_index++;
		}
		
		
		// The gate is released before switching to the friend's field menu, which is initialized
		// with the selected name.
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();

		friend_field_menu_manager tmp_mgr = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<friend_field_menu_manager>(Define.UI_submenu.friend_field_menu,false,false);
		tmp_mgr.init(current_select_name);
	}


	void applay_request_friends()
	{
		if (!Define.has_call_back)
		{
			return;
		}
		
		//使用HTTP请求
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true );
		Net.Instance.Send(1093, GetFriendRequestsCallback, null, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();

	}

	/// <summary>
	/// Releases the gate, then either hands over to the friend list (auto mode with no pending
	/// requests) or fills the request list and lights the request tab.
	/// </summary>
	void GetFriendRequestsCallback(ActionResult actionResult)
	{
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		
		apply_count = Game_Data.friends_apply_list.Count;
		
		if ( is_auto_apply && apply_count <= 0)
		{
			btn_friend_list_OnClick();
			return;
		}
		
		
		StartCoroutine(init_request_list() );
		
		set_list_tag(false);
		set_delete_tag(true);


	}

	/// <summary>
	/// Works like init_friend_list but over Game_Data.friends_apply_list. Each row gets the
	/// request's id, an empty online text and agree and reject handlers.
	/// </summary>
	IEnumerator init_request_list()
	{
		for ( int a = 0 ; a < current_list.Count ; ++a )
		{
			GameObject tmp_go = current_list[a];
			tmp_go.SetActive(false);
		}
		
		yield return null;
		
		int count = Game_Data.friends_apply_list.Count;
		change_grid_size(count);
		
		if ( count <= 0)
		{
			NoFriendsText.gameObject.SetActive(true);
			NoFriendsText.text = Language_manager.get_value(Define.string_type.Tip,"no_friend_apply");
		}
		else
		{
			NoFriendsText.gameObject.SetActive(false);
		}
		
		// 如果好友数量小于当前显示数量
		if ( count <= current_list.Count )
		{
			int b = 0;
			foreach ( FriendsData tmp_data in Game_Data.friends_apply_list.Values )
			{
				GameObject tmp_go = current_list[b];
				friend_item tmp_info = tmp_go.GetComponent<friend_item>();
				// The request id stored on the row is what agree and reject later send as ID.
				tmp_info.id = tmp_data.Id;
				tmp_go.SetActive(true);
				string online_time_info = string.Empty ;
				
				tmp_info.init(tmp_data.RoleName,tmp_data.HeadImg,online_time_info,Define.Friend_Menu_Type.FriendApplicationMenu);
				
				MyButton.Get(tmp_info.btn_agree).onClick -= agree_click;
				MyButton.Get(tmp_info.btn_agree).onClick += agree_click;
				
				MyButton.Get(tmp_info.btn_jujue).onClick -= reject_click;
				MyButton.Get(tmp_info.btn_jujue).onClick += reject_click;
				
				Common.setButtonEventListener(tmp_info.icon_img.gameObject);
				Common.setButtonEventListener(tmp_info.btn_agree);
				Common.setButtonEventListener(tmp_info.btn_jujue);
				
				b++;
				// As in the friend list, the single yield after the fifth row spreads the work
				// over two frames.
				if( b == 5 )
				{
					yield return null;
				}
				
				
			}
		}
		else
		{
			int b = 0;
			foreach ( FriendsData tmp_data in Game_Data.friends_apply_list.Values )
			{
				friend_item tmp_info = null;
				if ( b < current_list.Count )
				{
					GameObject tmp_go = current_list[b];
					tmp_go.SetActive(true);
					tmp_info = tmp_go.GetComponent<friend_item>();
				}
				else
				{
					if ( friend_element == null )
						friend_element = Resources.Load("Prefabs/UI/friend_element") as GameObject;
					
					GameObject tmp_go = GameObject.Instantiate(friend_element) as GameObject;
					tmp_go.transform.parent = grid_rect;
					tmp_info = tmp_go.GetComponent<friend_item>();
					
					current_list.Add(tmp_go);
				}
				
				MyButton.Get(tmp_info.icon_img.gameObject).onClick -= head_icon_click;
				MyButton.Get(tmp_info.icon_img.gameObject).onClick += head_icon_click;
				
				MyButton.Get(tmp_info.btn_agree).onClick -= agree_click;
				MyButton.Get(tmp_info.btn_agree).onClick += agree_click;
				
				MyButton.Get(tmp_info.btn_jujue).onClick -= reject_click;
				MyButton.Get(tmp_info.btn_jujue).onClick += reject_click;
				
				Common.setButtonEventListener(tmp_info.icon_img.gameObject);
				Common.setButtonEventListener(tmp_info.btn_agree);
				Common.setButtonEventListener(tmp_info.btn_jujue);

				string online_time_info = string.Empty ;

				tmp_info.init(tmp_data.RoleName,tmp_data.HeadImg,online_time_info,Define.Friend_Menu_Type.FriendApplicationMenu);
				tmp_info.id = tmp_data.Id;
				b++;
				
				if( b == 5 )
				{
					yield return null;
				}
				
				
			}
		}
		
		yield return null;
		
	}

	/// <summary>
	/// The buttons sit directly under the row, so the parent's friend_item gives the request id.
	/// The row is kept so that the reply can hide it.
	/// </summary>
	void agree_click( GameObject go )
	{
		friend_item tmp_item = go.transform.parent.GetComponent<friend_item>();
		current_item = tmp_item;
		apply_agree(tmp_item.id);
	}

	void reject_click( GameObject go )
	{
		friend_item tmp_item = go.transform.parent.GetComponent<friend_item>();
		current_item = tmp_item;
		apply_reject(tmp_item.id);
	}

	/// <summary>
	/// Sends the accept for one request id, with the same gate and timer steps as every other call.
	/// </summary>
	void apply_agree( int id )
	{
		if (!Define.has_call_back)
		{
			return;
		}
		
		ActionParam param = new ActionParam();
		
		param["ID"] = id ;
		
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true );
		Net.Instance.Send(1091, ReceiveFriendRequestCallback, param, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
		Common.log("已同意"+id);
	}

	/// <summary>
	/// On reply, lowers the pending count, leaves the friends red-dot flag set only while requests
	/// remain, and hides the handled row; the request list is not reloaded.
	/// </summary>
	void ReceiveFriendRequestCallback(ActionResult actionResult)
	{
		apply_count -- ;
		Red_Dot.has_new_friend = apply_count > 0 ;
		current_item.gameObject.SetActive(false);

		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
	}

	void apply_reject( int id )
	{
		if (!Define.has_call_back)
		{
			return;
		}
		
		ActionParam param = new ActionParam();
		
		param["ID"] = id ;
		
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true );
		Net.Instance.Send(1092, RefuseFriendRequestCallback, param, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
		Common.log("拒绝"+id);
	}

	void RefuseFriendRequestCallback(ActionResult actionResult)
	{
		apply_count -- ;
		Red_Dot.has_new_friend = apply_count > 0 ;
		current_item.gameObject.SetActive(false);

		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
	}

	/// <summary>
	/// Requests page 1 with a page size equal to the friend limit, so one page can hold the whole
	/// list.
	/// </summary>
	void apply_friends()
	{
		if (!Define.has_call_back)
		{
			return;
		}
		
		ActionParam param = new ActionParam();
		
		int page_index = 1 ;
		int page_size = Define.Max_Friends_Count;

		param["PageIndex"] = page_index ;
		param["PageSize"] = page_size ;

		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1023, GetFriendsCallback, param, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}

	void GetFriendsCallback(ActionResult actionResult)
	{
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		
		StartCoroutine(init_friend_list());
		set_list_tag(true);
		set_delete_tag(false);
	}

	/// <summary>
	/// Opens the PVE info popup only when the selected name is a key in friends_list. The value
	/// passed with it is the sum of Common.get_attack_count over the heroes in
	/// Game_Data.friend_pve_army_data.
	/// </summary>
	void goto_info_pop_menu()
	{

		FriendsData tmp_data;
		if ( !Game_Data.friends_list.TryGetValue(current_select_name, out tmp_data) )
			return;

        pvp_info_pop_menu_manager tmp_mgr = Define.UI_Root_mngr.open_popmenu_and_get_manager<pvp_info_pop_menu_manager>(Define.UI_popmenu.Pvp_info_popmenu,false);
        

		int sum = 0 ;

		foreach ( HeroData hero_data in Game_Data.friend_pve_army_data.herodata )
		{
			sum +=Common.get_attack_count( hero_data);
		}


        tmp_mgr.init(tmp_data.RoleName, tmp_data.HeadImg, sum, true, Game_Data.friend_pve_army_data);

        // Closing the popup calls pop_back, which fetches and redraws the friend list.
        tmp_mgr.onBack = pop_back;
	}


	void pop_back()
	{

        btn_friend_list_OnClick();

	}
}
