/*
 * Builds a scrollable hero list for choosing heroes to dismiss, sends the chosen ids to the server
 * and grants the returned gold and experience. init reparents the shared hero grid into this menu,
 * sorts heroes and starts fill_grid, which creates or reuses element objects over several frames.
 * btn_click toggles heroes in delete_hero_id_list. apply_format_and_back_to_heroes_menu previews
 * the reward and, on confirmation, apply_format sends the request. DismisseHeroClick pays out,
 * removes the heroes and calls init again. Define.has_call_back blocks clicks and repeat requests
 * while a request is pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Hero_delet_menu_manager : MonoBehaviour 
{
	//---------------------- GameObject -------------------------------

	public GameObject Scroll_List;
	public GameObject mask_btn;
	
	//--------------------------------------------------------------------------


	private Scroll_List_controller	scroll_ctl;
	private RectTransform grid_root_rect;
	

	private int element_count;

	private int element_in_one_page;

	private Scroll_list_element_container element_container;

	private int				the_select_hero_count;

	private bool			is_pvp_mode;

	private GameObject		hero_element;
	
	private Define.UI_submenu		toMenuType;

	/// <summary>
	/// Holds each selected hero's dictionary_index once, since btn_click removes an id on a second
	/// click instead of adding it again.
	/// </summary>
	private List<int> delete_hero_id_list = new List<int>();//删除英雄id List

	public void set_toMenuType(Define.UI_submenu type)
	{
		toMenuType = type;
	}
	
	/// <summary>
	/// Calls init with its default, so the menu opens in non-PvP mode unless init is later called
	/// with true.
	/// </summary>
	void OnEnable()
	{
		init();
	}

	public void init(bool is_pvp = false)
	{
		// mask_btn stays active whenever no hero is selected; btn_click switches it off on the
		// first selection and back on when the list empties.
		mask_btn.SetActive(true);
		delete_hero_id_list.Clear();
		is_pvp_mode = is_pvp;

		the_select_hero_count = Game_Data.planning_formation_hero_index.Count;

		Game_Data.reset_is_for_battle_in_plan_tag();

		Define.hero_element_list.SetActive(true);
		// The element grid is one shared object, so it is moved under this menu's scroll list each
		// time the menu initialises.
		Define.hero_element_list.transform.SetParent(Scroll_List.transform);
		Define.hero_element_list.GetComponent<RectTransform>().sizeDelta = Common.set_v2(324 + 68, 0);
		
		element_container = Define.hero_element_container;
		Game_Data.sort_hero_list(is_pvp);
		
		scroll_ctl = Scroll_List.GetComponent<Scroll_List_controller>();
		grid_root_rect = Define.hero_element_list.GetComponent<RectTransform>();
		scroll_ctl.init(Game_Data.heroes.Count, Define.hero_element_list,true);
		
		
		element_count = scroll_ctl.get_element_count();
		element_in_one_page = scroll_ctl.get_element_in_one_page();
		
		StartCoroutine(fill_grid());
		
		
	}

	/// <summary>
	/// Creates elements only when the shared container has fewer than needed, so elements built by
	/// an earlier opening are reused.
	/// </summary>
	IEnumerator fill_grid()
	{

		Transform grid_root_trans = Define.hero_element_list.transform;
		
		// Positions past the sorted hero count get blank elements. Yielding starts only after the
		// index passes one page, so the first visible page is filled within a single frame.
		for(int i = 0; i < element_count; ++i)
		{
			// If the player leaves this menu mid-fill, i is pushed past element_count, which ends
			// the loop after at most one more yield.
			if(UI_Root_manager.get_current_ui() == Define.UI_submenu.heroes_delet_menu)
			{
				if(element_container.element_list.Count <= i)
				{
					
					if(hero_element == null)
					{
						hero_element = Resources.Load("Prefabs/UI/hero_element") as GameObject;
					}
					
					element_container.element_list.Add(GameObject.Instantiate(hero_element));
					
					int element_index = element_container.element_list.Count - 1;
					
					Common.setButtonEventListener(element_container.element_list[element_index]);
					
					
					element_container.element_list[element_index].transform.SetParent(grid_root_trans);
					
					element_container.hero_element_ctl.Add(element_container.element_list[element_index].GetComponent<Scroll_list_element_Hero>());
					
				}
				
				element_container.element_list[i].SetActive(true);
				// Removing and then assigning leaves btn_click as the only handler, even on reused
				// elements that were wired up before.
				MyButton.Get(element_container.element_list[i]).onClick -= btn_click;
				MyButton.Get(element_container.element_list[i]).onClick = btn_click;
				
				if(i < Game_Data.sorted_hero_index.Count)
				{
					
					Hero hero = Game_Data.heroes[Game_Data.sorted_hero_index[i]];
					
					element_container.hero_element_ctl[i].set_and_refresh_element_by_hero_menu(hero, is_pvp_mode,true,true);
				}
				else
				{
					element_container.hero_element_ctl[i].set_and_refresh_blank_element_by_hero_menu(true);
				}
				

			}else
			{
				i = 10000000;
			}
			
			if(i > element_in_one_page)
			{
				yield return 1;
			}
			
		}
		
		// Spare elements left over from a longer list are hidden from the end backwards, one per
		// frame. Setting i to -1 stops the loop if the menu changes.
		for(int i = element_container.element_list.Count - 1; i >= element_count ; --i)
		{
			if(UI_Root_manager.get_current_ui() == Define.UI_submenu.heroes_delet_menu)
			{
				element_container.element_list[i].SetActive(false);
				
			}
			else
			{
				i = -1;
			}
			
			yield return 1;
		}
		
		yield return 1;
	}	


	void btn_click(GameObject btn_obj)
	{
		//获取点击的英雄
		if (!Define.has_call_back) return;
		if(UI_Root_manager.get_current_ui() != Define.UI_submenu.heroes_delet_menu)
		{
			return;
		}
		Scroll_list_element_Hero ctl = btn_obj.GetComponent<Scroll_list_element_Hero>();
		
		if(ctl.is_element_blank())
		{
			return;
		}
		
		Hero hero = ctl.get_hero();
		// Heroes marked for battle can be neither selected nor deselected.
		if(hero.is_for_battle == true) return;		//如果是已被选择为上阵英雄则不能删除
		bool select_for_deletion = false;
		
		
		if(delete_hero_id_list.Contains(hero.dictionary_index))
		{
			hero.is_for_delete_state = false;
			if(delete_hero_id_list.Contains(hero.dictionary_index))
			{
				delete_hero_id_list.Remove(hero.dictionary_index);	
			}
			
			
			if(delete_hero_id_list.Count == 0) mask_btn.SetActive(true);
			
			select_for_deletion = false;
		}else
		{
			
			hero.is_for_delete_state = true;
			delete_hero_id_list.Add(hero.dictionary_index);
			mask_btn.SetActive(false);
			
			
			select_for_deletion = true;
		}
		
		// The third argument is the negation of the new selection state, so a selected hero is
		// redrawn with it false.
		ctl.set_and_refresh_element_by_hero_menu(hero, is_pvp_mode,!select_for_deletion,true);
	}

	public void back_to_higher_menu()
	{
		if(toMenuType == Define.UI_submenu.pvp_main_menu)
		{
			Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.pvp_main_menu, false, true);
		}else
		{
			Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Army_Menu, false, false);
		}
	}

	/// <summary>
	/// Only shows a confirmation with the total reward. Nothing is sent until the popup's
	/// sure_click runs apply_format.
	/// </summary>
	public void apply_format_and_back_to_heroes_menu()//回收的时候计算能够获得的经验，金币
	{
		if (!Define.has_call_back) return;

		int gold = 0;//回收英雄获得的金币
		int exp = 0;//回收英雄获得的经验

		for (int i=0; i< delete_hero_id_list.Count; ++i)
		{
			Hero hero = Game_Data.heroes[delete_hero_id_list[i]];
			int tempRank = Base_Data.creature[hero.type].rank-1;
			int tempLevel = hero.level;
			if (tempRank > 0)
			{
				// Rank 1 uses the hero level directly, for example level 5 gives key 5. Rank 3 at
				// level 5 gives 2*50+10+5 = 115.
				tempLevel = tempRank*50 + 10 + tempLevel;
			}
			DismisseHero_Data tempData = Base_Data.dismisseHeroData[tempLevel];
			gold += tempData.gold;
			exp += tempData.exp;
		}
		string title = Language_manager.get_value(Define.string_type.Tip, "fire_heroes");
		string contain = Language_manager.get_value(Define.string_type.Tip, "fire_heroes_get");
		string gold_str = Language_manager.get_value(Define.string_type.Tip, "gold");
		string exp_str = Language_manager.get_value(Define.string_type.Tip, "exp");
		contain = contain + "\n" + gold_str + ":" + Common.convert_int_to_string(gold) + "\n" + exp_str + ":" + Common.convert_int_to_string(exp);
		Tip_popmenu tempMenu = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu, true);
		tempMenu.init(title, contain);
		tempMenu.sure_click = this.apply_format;
	}

	void apply_format()
	{
		if (!Define.has_call_back) return;
		
		string heroIds = string.Empty;
		// Joins the ids with "|", for example ids 4, 7 and 9 give "4|7|9".
		for (int i=0; i< delete_hero_id_list.Count; ++i)
		{
			if (0 == i)
			{
				heroIds += delete_hero_id_list[i];
			}
			else
			{
				heroIds = heroIds + "|" + delete_hero_id_list[i];
			}
		}
		
		ActionParam Param = new ActionParam();
		Param["HeroIds"] = heroIds;
		
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		
		Net.Instance.Send(1063, DismisseHeroClick, Param,true);

		// Cleared until DismisseHeroClick runs, so clicks and further requests return early
		// meanwhile.
		Define.has_call_back = false;

		TimeOutManager.getInstance ().start_timer ();
	}

	/// <summary>
	/// Recomputes the reward with the same key formula as the preview. This must happen before the
	/// heroes are removed, because it reads them from Game_Data.heroes.
	/// </summary>
	void DismisseHeroClick(ActionResult actionResult = null)
	{
		int gold = 0;//回收英雄获得的金币
		int exp = 0;//回收英雄获得的经验
		for (int i=0; i< delete_hero_id_list.Count; ++i)
		{
			Hero hero = Game_Data.heroes[delete_hero_id_list[i]];
			int tempRank = Base_Data.creature[hero.type].rank;
			int tempLevel = hero.level;
			if (tempRank > 1)
			{
				tempLevel = (tempRank - 1) * 50 + 10 + tempLevel;
			}
			DismisseHero_Data tempData = Base_Data.dismisseHeroData[tempLevel];
			gold += tempData.gold;
			exp += tempData.exp;
		}
		
		Define.UI_Root_mngr.add_gold(gold);
		Define.UI_Root_mngr.add_exp(exp);

		for (int i=0; i< delete_hero_id_list.Count; ++i)
		{
			Game_Data.heroes.Remove(delete_hero_id_list[i]);
		}
		
		delete_hero_id_list.Clear();
		
		// The formation is rebuilt after removal, and init then redraws the list from the changed
		// hero set.
		Game_Data.reset_formation_list(is_pvp_mode);	//重置阵型
		
		
		Game_Data.copy_to_formation_plan_list(false);
		
		init(is_pvp_mode);	//刷新界面
		string tip = Language_manager.get_value(Define.string_type.Tip, "fire_heroes_succ");
		Common.tip(tip);

		Define.has_call_back = true;
		
		TimeOutManager.getInstance ().stop_timer ();
	}
}
