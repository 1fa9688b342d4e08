/*
 * Lets the player choose up to six heroes for a PVE or PVP formation, using the same shared
 * element pool and lazy fill coroutine as the hero list. init sets the mode tabs and the counter,
 * reparents and sorts the list, then starts fill_grid. btn_click keeps each hero's
 * is_for_battle_in_plan flag, Game_Data.planning_formation_hero_index and the counter in step.
 * apply_format sends the plan to the server and clears Define.has_call_back until the callback
 * arrives. The callback copies the plan into the formation lists and then either advances the
 * tutorial or rebuilds this menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ProtoBuf;
using Protocol;
using System.Collections.Generic;
using Model.DataModel;
using System;
using Model.NetMessge;
using Model.Enum;

public class Heros_Format_Menu : MonoBehaviour
{
	public GameObject Scroll_List;
	public Text count_text;
	
	public GameObject pve_highlight;
	public GameObject pve_lowlight;
	public GameObject pvp_highlight;
	public GameObject pvp_lowlight;
	
	private Scroll_List_controller scroll_ctl;
	private RectTransform grid_root_rect;
	private int element_count;
	private int element_in_one_page;
	private Scroll_list_element_container element_container;
	private int the_select_hero_count;
	private bool is_pvp_mode;
	
	private GameObject hero_element;
	
	private Define.UI_submenu toMenuType;
	public void set_toMenuType(Define.UI_submenu type)
	{
		toMenuType = type;
	}
	
	/// <summary>
	/// Does nothing; callers must call init to fill the menu.
	/// </summary>
	void OnEnable()
	{
	}

	/// <summary>
	/// Called with no argument, this opens in PVE mode. It is also re-run after a save and after
	/// switching modes to rebuild everything.
	/// </summary>
	public void init(bool is_pvp = false)
	{
		is_pvp_mode = is_pvp;

		// Each mode has a highlighted and a dimmed tab, and exactly one of each pair is shown.
		pve_highlight.SetActive(!is_pvp);
		pve_lowlight.SetActive(is_pvp);
		pvp_highlight.SetActive(is_pvp);
		pvp_lowlight.SetActive(!is_pvp);

		// The counter starts from the stored plan, so four planned heroes show "4/6".
		the_select_hero_count = Game_Data.planning_formation_hero_index.Count;
		count_text.text = the_select_hero_count + "/" + 6;

		Game_Data.reset_is_for_battle_in_plan_tag();
		Define.hero_element_list.SetActive(true);
		Define.hero_element_list.transform.SetParent (Scroll_List.transform);
		Define.hero_element_list.GetComponent<RectTransform>().sizeDelta = Common.set_v2(392.0f, 0.0f);
		element_container = Define.hero_element_container;

		// Hero order depends on the mode.
		Game_Data.sort_hero_list(is_pvp);

		scroll_ctl = Scroll_List.GetComponent<Scroll_List_controller>();
		grid_root_rect = Define.hero_element_list.GetComponent<RectTransform>();
		scroll_ctl.init(Game_Data.heroes.Count, Define.hero_element_list, true);
		element_count = scroll_ctl.get_element_count();
		element_in_one_page = scroll_ctl.get_element_in_one_page();
		
		StartCoroutine(fill_grid());
	}
	
	IEnumerator fill_grid()
	{
		Transform grid_root_trans = Define.hero_element_list.transform;
		for(int i = 0; i < element_count; i++)
		{
			if(UI_Root_manager.get_current_ui() != Define.UI_submenu.Heroes_format_menu)
			{
				break;
			}
			if(element_container.element_list.Count <= i)
			{
				if(hero_element == null)
				{
					hero_element = Resources.Load("Prefabs/UI/hero_element") as GameObject;
				}
				element_container.element_list.Add(GameObject.Instantiate(hero_element) as GameObject);
				
				int element_index = element_container.element_list.Count - 1;
				Common.setButtonEventListener(element_container.element_list[element_index]);
				element_container.element_list[element_index].transform.SetParent (grid_root_trans);
				
				element_container.hero_element_ctl.Add(element_container.element_list[element_index].GetComponent<Scroll_list_element_Hero>());
			}
			element_container.element_list[i].SetActive(true);
			
			MyButton.Get(element_container.element_list[i]).onClick -= btn_click;
			// Replaces whatever handler another menu put on the shared element.
			MyButton.Get(element_container.element_list[i]).onClick = btn_click;
			
			if(i < Game_Data.sorted_hero_index.Count)
			{
				Hero hero = Game_Data.heroes[Game_Data.sorted_hero_index[i]];
				// Passes the mode and the formation style so each element can show whether it is
				// selected.
				element_container.hero_element_ctl[i].set_and_refresh_element_by_hero_menu(hero, is_pvp_mode, true, true);
			}
			else
			{
				element_container.hero_element_ctl[i].set_and_refresh_blank_element_by_hero_menu(true);
			}
			
			if(i > element_in_one_page)
			{
				yield return 1;
			}
		}

		
		for(int i = element_container.element_list.Count - 1; i >= element_count; i--)
		{
			if(UI_Root_manager.get_current_ui() == Define.UI_submenu.Heroes_format_menu)
			{
				element_container.element_list[i].SetActive(false);
			}
			else
			{
				break;
			}
			yield return 1;
		}
		yield return 1;
	}

	/// <summary>
	/// Ignored while a request is pending, when another menu is showing, or for blank slots. Any
	/// valid tap advances the battle tutorial before the hero is toggled.
	/// </summary>
	void btn_click(GameObject btn_obj)
	{
		if(!Define.has_call_back)
		{
			return;
		}
		if(UI_Root_manager.get_current_ui() != Define.UI_submenu.Heroes_format_menu)
		{
			return;
		}
		Scroll_list_element_Hero hero_element = btn_obj.GetComponent<Scroll_list_element_Hero>();
		if(hero_element.is_element_blank())
		{
			return;
		}
		TutoralManager.getInstance().Next(Define.Tutoral_Type.StartBattleTutoral);

		Hero hero = hero_element.get_hero();
		// Selected heroes are removed from the plan by dictionary_index. Unselected heroes are
		// added only while fewer than six are chosen; at six, a tip is shown and nothing changes.
		if(hero.is_for_battle_in_plan)
		{
			hero.is_for_battle_in_plan = false;
			select_hero_count--;
			Game_Data.planning_formation_hero_index.Remove(hero.dictionary_index);
			Define.UI_Root_mngr.home_mngr.char_mngr.refresh_new_formation();
		}
		else
		{
			if(select_hero_count >= 6)
			{
				string tip_msg = Language_manager.get_value(Define.string_type.Ui, "tip_format_erro_info");
				Common.tip(tip_msg);
			}
			else
			{
				hero.is_for_battle_in_plan = true;
				select_hero_count++;
				Game_Data.planning_formation_hero_index.Add(hero.dictionary_index);
				Define.UI_Root_mngr.home_mngr.char_mngr.refresh_new_formation();
			}
		}

		// Redraws the tapped element whatever the outcome, so its look matches the flag.
		hero_element.set_and_refresh_element_by_hero_menu(hero, is_pvp_mode, true, true);

		// select_hero_count wraps the_select_hero_count, so this label reflects the change just
		// made.
		count_text.text = the_select_hero_count + "/" + 6;
	}
	
	public void back_to_higher_menu()
	{
		// The return target depends on which menu opened this one.
		if(toMenuType == Define.UI_submenu.pvp_main_menu)
		{
			Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.pvp_main_menu, false, true);
		}
		else
		{
			Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Army_Menu, false, false);
		}
	}
	
	public void apply_format_and_back_to_heroes_menu()
	{
		if(!Define.has_call_back)
		{
			return;
		}
		// An empty formation is never sent; a tip is shown instead.
		if(the_select_hero_count <= 0)
		{
			string tip_msg = Language_manager.get_value(Define.string_type.Ui, "tip_format_erro_info2");
			Common.tip(tip_msg);
		}
		else
		{
			if(Define.is_console_mode)
			{
				// Console mode skips the network and runs the callback directly, which works
				// because the callback never reads its argument.
				apply_format_and_back_to_heroes_menu_callback(null);
			}
			else
			{
				apply_format();
			}
		}
	}

	void apply_format()
	{
		if (!Define.has_call_back)
		{
			return;
		}
		RoleData role_data = GameSetting.Instance.roleData;
		// The sent list always has six entries, padded with zeros, so planned heroes [a,b,c,d]
		// become [a,b,c,d,0,0].
		role_data.changeHeroIDlist = new List<int>(Game_Data.planning_formation_hero_index);
		for(int i = role_data.changeHeroIDlist.Count; i < 6; i++)
		{
			role_data.changeHeroIDlist.Add(0);
		}
		
		ActionParam param = new ActionParam();
		if(!is_pvp_mode)
		{
			param["type"] = HeroFightTypeEnum.PVE;
		}
		else
		{
			param["type"] = HeroFightTypeEnum.PVP;
		}

		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send(1008, apply_format_and_back_to_heroes_menu_callback, param, true);
        
		// Blocks the other guarded handlers until the callback sets the flag back; the timeout
		// timer runs alongside.
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}

	void apply_format_and_back_to_heroes_menu_callback(ActionResult actionResult = null)
	{
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
        
		// The saved formation for the current mode is reset, then refilled from the plan.
		Game_Data.reset_formation_list(is_pvp_mode);
		Game_Data.copy_to_formation_plan_list(is_pvp_mode);

		// During the battle tutorial, a save moves on to the risk menu. Otherwise the home
		// character display is refreshed and the menu reloads.
		if(TutoralManager.getInstance().current_type == Define.Tutoral_Type.StartBattleTutoral)
		{
			TutoralManager.getInstance().Next(Define.Tutoral_Type.StartBattleTutoral);
			Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Risk_Menu, false, false);
		}
		else
		{
			Define.UI_Root_mngr.home_mngr.char_mngr.refresh_new_formation();
			init(is_pvp_mode);
		}
	}

	public int select_hero_count
	{
		get {return the_select_hero_count;}
		set{the_select_hero_count = value;}
	}
	
	/// <summary>
	/// Clears the displayed formation and loads the stored PVE plan before init rebuilds the list.
	/// </summary>
	public void switch_to_pve()
	{
		Define.UI_Root_mngr.home_mngr.char_mngr.clean_formation(false);
		Game_Data.sort_hero_list(false);
		Game_Data.copy_to_formation_plan_list(false);
		Define.UI_Root_mngr.home_mngr.char_mngr.refresh_new_formation();
		init(false);
	}

	public void switch_to_pvp()
	{
		// PVP needs the PVP menu to be unlocked; otherwise a tip is shown and the mode stays as it
		// is.
		if(!Common.get_menu_state(Define.UI_submenu.pvp_main_menu))
		{
			string tip_msg = "6-1" + Language_manager.get_value(Define.string_type.Tip, "unlock");
			Common.tip(tip_msg);
			return;
		}
		Define.UI_Root_mngr.home_mngr.char_mngr.clean_formation(false);
		Game_Data.sort_hero_list(true);
		Game_Data.copy_to_formation_plan_list(true);
		Define.UI_Root_mngr.home_mngr.char_mngr.refresh_new_formation();
		init(true);
	}
}
