/*
 * Shows the player's heroes in a scrolling list and, on a tap, sends the chosen hero to the evolve
 * or information submenu chosen by toMenuType. OnEnable moves the shared element list under this
 * menu's scroll view, sorts the heroes, sizes the scroller, then starts fill_grid. fill_grid
 * creates element objects only as needed, fills them from the sorted hero indices and hides
 * surplus ones. The element pool lives in Define.hero_element_container, so other menus that
 * reparent the same list reuse these objects. set_toMenuType picks both the title and where
 * btn_click navigates.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ProtoBuf;
using Model.Enum;
using Model.DataModel;
using Model.NetMessge;
using Protocol;

public class Heroes_menu_manager : MonoBehaviour
{
	public auto_txt title_auto_txt;
	public GameObject Scroll_List;
	
	private Scroll_List_controller scroll_ctl;
	private RectTransform grid_root_rect;
	private int element_count;
	private int element_in_one_page;
	private Scroll_list_element_container element_container;
	private bool is_format = false;
	private int the_select_hero_count;

	private GameObject hero_element;
	
	private Define.UI_submenu toMenuType;
	/// <summary>
	/// Also refreshes the title, so it can be called after the menu is already enabled.
	/// </summary>
	public void set_toMenuType(Define.UI_submenu type)
	{
		toMenuType = type;
		set_title_and_btn();
	}
	
	void OnEnable()
	{
		// The shared list is reparented on every enable because other menus take it for their own
		// scroll views.
		Define.hero_element_list.SetActive(true);
		Define.hero_element_list.transform.SetParent (Scroll_List.transform);
		Define.hero_element_list.GetComponent<RectTransform>().sizeDelta = Common.set_v2(394.0f, 0.0f);
		element_container = Define.hero_element_container;

		// Same sort the formation menu calls with its PVP flag; here it always passes false.
		Game_Data.sort_hero_list(false);

		scroll_ctl = Scroll_List.GetComponent<Scroll_List_controller>();
		grid_root_rect = Define.hero_element_list.GetComponent<RectTransform>();
		
		// element_count can be larger than the hero count; fill_grid fills those extra slots with
		// blank elements.
		scroll_ctl.init(Game_Data.heroes.Count, Define.hero_element_list, true);
		element_count = scroll_ctl.get_element_count();
		element_in_one_page = scroll_ctl.get_element_in_one_page();
		
		// Keeps elements in the plain hero-list style rather than the formation-selection style.
		is_format = false;
		StartCoroutine(fill_grid());
	}

	/// <summary>
	/// Checks the current UI on each pass and stops once the player leaves this menu. After the
	/// first page it yields one frame per element. With element_in_one_page = 8, elements 0 through
	/// 9 fill in the first frame, and each later element fills in its own frame.
	/// </summary>
	IEnumerator fill_grid()
	{
		Transform grid_root_trans = Define.hero_element_list.transform;
		for (int i = 0; i < element_count; i++)
		{
			if(UI_Root_manager.get_current_ui() != Define.UI_submenu.Heroes_Menu)
			{
				break;
			}
			// Grows the pool only when it holds fewer than i+1 elements; the prefab is loaded once
			// and cached in hero_element.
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
			// Assigning rather than adding replaces any handler another menu installed on these
			// shared elements.
			MyButton.Get(element_container.element_list[i]).onClick = btn_click;
			
			// Slots past the sorted hero list are drawn as blanks.
			if(i < Game_Data.sorted_hero_index.Count)
			{
				Hero hero = Game_Data.heroes[Game_Data.sorted_hero_index[i]];
				element_container.hero_element_ctl[i].set_and_refresh_element_by_hero_menu(hero, false, is_format, true);
			}
			else
			{
				element_container.hero_element_ctl[i].set_and_refresh_blank_element_by_hero_menu(is_format);
			}
			
			if(i > element_in_one_page)
			{
				yield return 1;
			}
		}
		// Hides pool elements beyond element_count, from the end, one per frame, and stops if
		// another menu has taken over the list.
		for(int i = element_container.element_list.Count - 1; i >= element_count; i--)
		{
			if(UI_Root_manager.get_current_ui() == Define.UI_submenu.Heroes_Menu)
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

	void set_title_and_btn()
	{
		if(toMenuType == Define.UI_submenu.Hero_Evolve_Menu)
		{
			title_auto_txt.refresh_new_txt_by_key("hero_evolve_menu_title");
		}
		if(toMenuType == Define.UI_submenu.Hero_Information_Menu)
		{
			title_auto_txt.refresh_new_txt_by_key("hero_qianghua_title");
		}
	}

	/// <summary>
	/// A false Define.has_call_back means a server request is pending, so taps are ignored. Taps on
	/// blank elements are ignored too. If toMenuType is neither target, nothing happens.
	/// </summary>
	void btn_click(GameObject btn_obj)
	{
		if (!Define.has_call_back)
		{
			return;
		}
		if (UI_Root_manager.get_current_ui() != Define.UI_submenu.Heroes_Menu)
		{
			return;
		}
		Scroll_list_element_Hero hero_element = btn_obj.GetComponent<Scroll_list_element_Hero>();
		if(hero_element.is_element_blank())
		{
			return;
		}
		Hero hero = hero_element.get_hero();
		if(toMenuType == Define.UI_submenu.Hero_Evolve_Menu)
		{
			// Farmer heroes use their own evolve menu; other heroes get the standard one, which is
			// told to return here.
			if(hero.type == Define.FARMAER_ID)
			{
				FarmerEvolve_menu_manager farmer_evolve_menu = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<FarmerEvolve_menu_manager>(Define.UI_submenu.FarmerEvolve_menu, false, false);
				farmer_evolve_menu.init(hero);
			}
			else
			{
				Hero_evolve_manager evolve_menu = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Hero_evolve_manager>(Define.UI_submenu.Hero_Evolve_Menu, false, false);
				evolve_menu.init(hero);
				evolve_menu.set_toMenuType(Define.UI_submenu.Heroes_Menu);
			}
		}
		if(toMenuType == Define.UI_submenu.Hero_Information_Menu)
		{
			Hero_information_manager info_menu = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Hero_information_manager>(Define.UI_submenu.Hero_Information_Menu, false, false);
			info_menu.init_menu(hero);
		}
	}
	
	public void back_to_higher_menu()
	{
		if(!Define.has_call_back)
		{
			return;
		}
		// Always returns to the army menu.
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Army_Menu, false, false);
	}
	
	public void switch_to_format_menu()
	{
	}

	public int select_hero_count
	{
		get {return the_select_hero_count;}
		set{the_select_hero_count = value;}
	}
}
