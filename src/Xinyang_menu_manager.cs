/*
 * Keeps a two-tab bar highlighted and, on back, returns to whichever menu set_toMenuType named.
 */
using UnityEngine;
using System.Collections.Generic;

public class Xinyang_menu_manager : MonoBehaviour {
    public RectTransform scroll_rect;
    public RectTransform grid_rect;
    public List<GameObject> top_togo_light_list = new List<GameObject>();
    public List<GameObject> top_togo_dark_list = new List<GameObject>();

    private Define.UI_submenu toMenuType;

    public void set_toMenuType(Define.UI_submenu type)
    {
        toMenuType = type;
    }

    void Awake()
    {
        top_togo_btn_click(0);

    }

    public void back()
    {
        // Only pvp_main_menu is checked; any other value returns to the op menu.
        if (toMenuType == Define.UI_submenu.pvp_main_menu)
        {
            Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.pvp_main_menu, false, false);
        }
        else
        {
            Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Op_Menu, false, false);
        }
    }

    void item_click(GameObject go)
    { 
        
    }

    /// <summary>
    /// Shows the light object for tab id and the dark object for the other tab. Only indexes 0 and
    /// 1 are visited, so an out-of-range id darkens both.
    /// </summary>
    public void top_togo_btn_click(int id)
    { 
        for (int i = 0; i < 2; i++)
        {
            if (i == id)
            {
                top_togo_light_list[i].SetActive(true);
                top_togo_dark_list[i].SetActive(false);
            }
            else
            {
                top_togo_light_list[i].SetActive(false);
                top_togo_dark_list[i].SetActive(true);
            }
        }
    }
}
