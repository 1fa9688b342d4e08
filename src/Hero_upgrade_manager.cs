/*
 * Builds and maintains a scrolling list of hero rows (heroUpgrade_item) and shows the sum of their
 * attack counts. Each time it is enabled, the init coroutine reuses pooled rows or instantiates
 * new ones from a Resources prefab, spreads the work over several frames, and resizes the content
 * rect when the row count changes. Rows get this manager through setManager, so they can call
 * add_attack and refresh_elements. Update refreshes the active rows every 10 seconds, and
 * refresh_elements restarts that timer. set_toMenuType decides where back_OnClick returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Hero_upgrade_manager : MonoBehaviour 
{
    public RectTransform Contaner;
    public RectTransform Mask;

    public GameObject arrow;

    public Text AttackCountText;

    GameObject item_element;
    /// <summary>
    /// Row pool; rows are never removed, and unused ones are only deactivated.
    /// </summary>
    List<heroUpgrade_item> Hero_Element_List = new List<heroUpgrade_item>();

    Define.UI_submenu toMenuType;

    int attack_count = 0;

    /// <summary>
    /// Row count the content was last sized for, so the grid is only resized when that count
    /// changes.
    /// </summary>
    int element_count = 0;

    float timer = 0;

    void Awake()
    {
       
    }

    
    IEnumerator init()
    {     
        attack_count = 0;
        
        Game_Data.sort_hero_list();

        for (int i = 0; i < Hero_Element_List.Count; i++)
        {
            heroUpgrade_item item = Hero_Element_List[i];
            item.gameObject.SetActive(false);
        }

        for (int i = 0; i < Game_Data.the_army_hero_index.Count; i++)
        {
            // The first 11 rows are built in the same frame; after that the coroutine yields one
            // frame per row.
            if(i > 10)
            {
                yield return null;
            }

            if (i < Hero_Element_List.Count)
            {
                heroUpgrade_item info = Hero_Element_List[i];
                info.setManager(this);
                
                info.gameObject.SetActive(true);
                // Row i shows the hero at position i of sorted_hero_index.
                Hero hero = Game_Data.heroes[Game_Data.sorted_hero_index[i]];
                info.init(hero);
                info.refresh();

                attack_count += Common.get_attack_count(hero);
            }
            else
            {
                if (item_element == null)
                {
                    item_element = Resources.Load("Prefabs/UI/Hero_upgrade_element") as GameObject;
                }
               
                GameObject item = Instantiate(item_element);
                item.transform.SetParent(Contaner);

                heroUpgrade_item info = item.GetComponent<heroUpgrade_item>();
                Hero_Element_List.Add(info);

                info.setManager(this);
                
                item.SetActive(true);
                Hero hero = Game_Data.heroes[Game_Data.sorted_hero_index[i]];
                info.init(hero);
                info.refresh();

                attack_count += Common.get_attack_count(hero);
            }
        }

        if (element_count != Game_Data.the_army_hero_index.Count)
        {
            change_grid_size(Game_Data. the_army_hero_index.Count);            

            element_count = Game_Data. the_army_hero_index.Count;
        }

        AttackCountText.text = attack_count.ToString();

        yield return null;
    }

    void OnEnable()
    {
        StartCoroutine(init());

        timer = 0;
    }

    public void back_OnClick()
    {
        if(!Define.has_call_back)
        {
            return;
        }

        if(toMenuType == Define.UI_submenu.Army_Menu)
        {
            Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Army_Menu);
        }

        if (toMenuType == Define.UI_submenu.Risk_Menu)
        {
            Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Risk_Menu);
        }
    }

    public void scroll_rect_value_changed()
    {
        arrow.SetActive(true);

        // The arrow shows while scrolling and hides once localPosition.y exceeds half the overflow
        // (content height minus mask height).
        if (Contaner.transform.localPosition.y > (Contaner.rect.height - Mask.rect.height) / 2)
        {
            arrow.SetActive(false);
        }
    }

    void change_grid_size(int count)
    {
        if(count > 5)
        {                                            
            // Example: 6 rows gives a height of 84*6 + 5*5 = 529. The y position (mask −
            // content)/2 aligns the content's top with the mask's top.
            Contaner.sizeDelta = new Vector2(416,84*count + (count-1)*5);
            Contaner.transform.localPosition = new Vector2 (0,-34.5f);
            Contaner.transform.localPosition = new Vector3(0, (Mask.rect.height - Contaner.rect.height) / 2);
        }
        else
        {
            Contaner.sizeDelta = new Vector2(416, 460);
            Contaner.transform.localPosition = new Vector2(0, 0);
            arrow.SetActive(false);
        }
    }

    public void OnDrag(GameObject btn_obj, Vector2 delta_v2)
    {
        // Clears x so the drag moves the button's grandparent only vertically.
        delta_v2.x = 0;                
        btn_obj.transform.parent.parent.Translate(delta_v2);
    }

    
    public void btn_pressed(GameObject btn_obj)
    {
        btn_obj.transform.localScale = Common.set_v3(0.95f, 0.95f, 1);
    }

    public void btn_unpressed(GameObject btn_obj)
    {
        btn_obj.transform.localScale = Common.set_v3(1, 1, 1);
    }

    public void set_toMenuType(Define.UI_submenu type)
    {
        toMenuType = type;
    }

    public void add_attack(int count)
    {
        attack_count += count;
        AttackCountText.text = Common.convert_int_to_string(attack_count);
    }

    
    public void refresh_elements(int hero_id)
    {
        StartCoroutine(refres_all(hero_id));

        timer = 0;

    }

    void Update()
    {
        timer += Time.deltaTime;

        // Every 10 seconds all active rows are refreshed; -1 is passed as the id to skip.
        if (timer > 10)
        {
            StartCoroutine(refres_all(-1));
            
            timer = 0;
        }
    }

    /// <summary>
    /// Refreshes active rows except the one for hero_id. The first 31 rows are refreshed in one
    /// frame, and after that it yields once per row.
    /// </summary>
    IEnumerator refres_all(int hero_id)
    {
        for (int i = 0; i < Hero_Element_List.Count; i++)
        {
            if(i > 30)
            {
                yield return null;
            }

            heroUpgrade_item info = Hero_Element_List[i];
            if (info.hero_id != hero_id && info.gameObject.activeSelf)
            {
                info.refresh();
            }
        }

        yield return null;
    }
}
