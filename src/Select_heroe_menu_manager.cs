/*
 * Lets the player pick a hero from a scrolling list and then, depending on the mode, either opens
 * the fish-use pop menu for that hero or sends a server request that raises the hero's fish-eat
 * count. The caller picks the mode with one of the init overloads. OnEnable moves the shared hero
 * element list under this menu's scroll view, sorts the heroes and starts a coroutine that fills
 * the cells. Cell clicks come back through btn_click, which dispatches on menu_type. While a
 * request is pending, Define.has_call_back is false, and the response callback sets it back to
 * true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Select_heroe_menu_manager : MonoBehaviour
{
	public RectTransform bgRect;
	public GameObject Scroll_List;
    
    private Scroll_List_controller scroll_ctl;
    private RectTransform grid_root_rect;
    /// <summary>
    /// Number of cells the scroll controller asks for. It can be larger than the hero count, and
    /// the extra cells are filled as blanks.
    /// </summary>
    private int element_count;
    /// <summary>
    /// fill_grid fills cells up to and including this index in one frame. After that it yields once
    /// per cell.
    /// </summary>
    private int element_in_one_page;
    /// <summary>
    /// Cell pool shared through Define and reused each time a hero menu opens. It only grows here.
    /// Surplus cells are deactivated, not destroyed.
    /// </summary>
    private Scroll_list_element_container element_container;
    private int the_select_hero_count;

    private int fish_id;
    private Sprite fish_Sprite;
    private int fish_count;
    private int menu_type; //0.鱼食料理   1.使用鱼鱼食

    /// <summary>
    /// Hero picked in mode 1, kept so the response callback can update the same object.
    /// </summary>
    private Hero m_Hero;


    /// <summary>
    /// Sets mode 0. The fish id, sprite and count are only passed on to Hero_UseFish_popmenu when a
    /// hero is clicked.
    /// </summary>
    public void init(int _fish_id, Sprite _fish_sprite,int _fish_count)
    {
        fish_id = _fish_id;
        fish_Sprite = _fish_sprite;
        fish_count = _fish_count;

        menu_type = 0;
    }

    /// <summary>
    /// Sets mode 1 and leaves the fish fields as they were. If neither overload is called,
    /// menu_type keeps its default of 0.
    /// </summary>
    public void init()
    {
        menu_type = 1;
    }

    void OnEnable()
	{
        // The element list is a single shared object. It is reparented under this menu's
        // Scroll_List every time the menu is enabled, and its sizeDelta is forced to 394 by 0.
        Define.hero_element_list.SetActive(true);
        Define.hero_element_list.transform.SetParent(Scroll_List.transform);
        Define.hero_element_list.GetComponent<RectTransform>().sizeDelta = Common.set_v2(394,0);
        element_container = Define.hero_element_container;     

        // Sorting has to come before fill_grid, because cell i shows heroes[sorted_hero_index[i]].
        Game_Data.sort_hero_list(false);

        scroll_ctl = Scroll_List.GetComponent<Scroll_List_controller>();
        grid_root_rect = Define.hero_element_list.GetComponent<RectTransform>();
        
        // get_element_count and get_element_in_one_page are read after this call.
        scroll_ctl.init(Game_Data.heroes.Count, Define.hero_element_list, true);
        element_count = scroll_ctl.get_element_count();
        element_in_one_page = scroll_ctl.get_element_in_one_page();
        StartCoroutine(fill_grid());
    }

    private IEnumerator fill_grid()
    {
        Transform grid_root_trans = Define.hero_element_list.transform;
        for (int i = 0; i < element_count; i++)
        {
            // When the pool is short, a new cell is created from the prefab. Its controller is
            // added at the same index, which keeps element_list and hero_element_ctl parallel.
            if (element_container.element_list.Count <= i)
            {
                element_container.element_list.Add(Instantiate(Resources.Load("Prefabs/UI/hero_element") as GameObject));
                int element_index = element_container.element_list.Count - 1;
                Common.setButtonEventListener(element_container.element_list[element_index]);
                element_container.element_list[element_index].transform.SetParent(grid_root_trans);
                element_container.hero_element_ctl.Add(element_container.element_list[element_index].GetComponent<Scroll_list_element_Hero>());
            }
            element_container.element_list[i].SetActive(true);

            MyButton.Get(element_container.element_list[i]).onClick -= btn_click;
            // Assigning the handler replaces any handler left on this pooled cell by an earlier
            // menu.
            MyButton.Get(element_container.element_list[i]).onClick = btn_click;

            // Cells past the sorted hero count become blanks, and btn_click ignores blanks.
            if (i < Game_Data.sorted_hero_index.Count)
            {
                Hero hero = Game_Data.heroes[Game_Data.sorted_hero_index[i]];
                element_container.hero_element_ctl[i].set_and_refresh_element_by_hero_menu(hero, false,false,true);
            }
            else
            {
                element_container.hero_element_ctl[i].set_and_refresh_blank_element_by_hero_menu(false);
            }
            
            // Example: with 5 per page, cells 0 to 6 are filled in the first frame. After that,
            // one cell is filled per frame.
            if (i > (element_in_one_page))
            {
                yield return 1;
            }
        }

        // Hides pool cells beyond element_count that are left over from a longer earlier list.
        for (int i = element_container.element_list.Count - 1; i >= element_count; i--)
        {
            element_container.element_list[i].SetActive(false);
        }

        yield return 1;
    }

    void btn_click(GameObject btn_obj)
    {
        Scroll_list_element_Hero hero_element_ctl = btn_obj.GetComponent<Scroll_list_element_Hero>();

        if (hero_element_ctl.is_element_blank()){
            return;
        }

        //如果是鱼食料理
        if (menu_type == 0) { 
            // In mode 0 this menu is closed before the fish pop menu is opened. The hero and the
            // fish data from init are then passed to the new menu.
            close_pop_menu();                                                                                       
            Hero_UseFish_popmenu hero_fish = Define.UI_Root_mngr.open_popmenu_and_get_manager<Hero_UseFish_popmenu>(Define.UI_popmenu.Hero_UseFish_popmenu, true);
            Hero hero = hero_element_ctl.get_hero();
            hero_fish.init(hero, fish_Sprite,fish_id,fish_count);
        }
        //如果是使用鱼鱼食
        if(menu_type == 1) { 
            m_Hero = hero_element_ctl.get_hero();
            apply_fisheat_item();
        }
    }
    /// <summary>
    /// Returns silently while another request is pending. Otherwise it sends request 1101 with the
    /// hero's dictionary_index, clears the pending flag and starts the timeout timer. The callback
    /// reverses the flag and the timer.
    /// </summary>
    void apply_fisheat_item(){
        if (!Define.has_call_back) return;
        ActionParam action = new ActionParam();
        action["HeroId"] = m_Hero.dictionary_index;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream,true);
        Net.Instance.Send(1101, UseFishEatCountCallback, action,true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    void UseFishEatCountCallback(ActionResult actionResult)
    {
        // The response body is not read. The tip text gets 5 appended, and the hero's count is
        // raised by 5 on the client.
        Common.tip(Language_manager.get_value(Define.string_type.Tip,"hero_eat_addcount")+5);
        m_Hero.eate_fish_count+=5;
        // The warehouse entry keyed 4 is decremented only when that key exists.
        if (Game_Data.warehouse_stock.items.ContainsKey(4)) {
            Game_Data.warehouse_stock.items[4]--;
        }
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        close_pop_menu();
    }


    public void close_pop_menu()
	{
		Define.UI_Root_mngr.close_popmenu();
	}
}
