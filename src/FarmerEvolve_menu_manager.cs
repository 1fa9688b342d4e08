/*
 * Drives the menu where a hero at max level picks one of three evolution paths. init blocks all
 * three choices with masks while the hero is below its creature's max_level. A choice records the
 * target type id and Hero_Type and opens the evolve detail menu. Confirming sends an evolve
 * request, or calls the callback directly in console mode. The callback sets the hero's new type
 * and resets its level to 1. toMenuType, set by the caller, decides which menu the detail screen
 * and the back button return to.
 */
using UnityEngine;
using System.Collections.Generic;

public class FarmerEvolve_menu_manager : MonoBehaviour
{
    private Hero hero;
    /// <summary>
    /// Only Hero_Information_Menu changes routing; any other value uses the default return menus.
    /// </summary>
    private Define.UI_submenu toMenuType;
    /// <summary>
    /// One mask per evolution choice; init always sets the first three.
    /// </summary>
    public List<GameObject> masks = new List<GameObject>();
    private int evolve_to_type;
    private Define.Hero_Type type;

    public void set_toMenuType(Define.UI_submenu type)
    {
        toMenuType = type;
    }
    public void init(Hero _hero)
    {
        hero = _hero;
        // Masks stay on until the hero reaches its creature's max_level; clicking one runs
        // mask_onclick.
        if (hero.level < Base_Data.creature[hero.type].max_level)
        {
            for (int i = 0; i < 3; i++)
            {
                masks[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                masks[i].SetActive(false);
            }
        }

        // Tutorial steps advance on init, go_to_menu and the evolve callback.
        TutoralManager.getInstance().Next(Define.Tutoral_Type.StartBattleTutoral);
    }

    public void item_OnClick(int index)
    {
        // 0 → type id 2, 1 → 18, 2 → 26; any other index keeps the previous choice but still opens
        // the menu.
        if (index == 0)
        {
            evolve_to_type = 2;
            type = Define.Hero_Type.kZhanshi;
        }
        if (index == 1)
        {
            evolve_to_type = 18;
            type = Define.Hero_Type.kGongjian;
        }
        if (index == 2)
        {
            evolve_to_type = 26;
            type = Define.Hero_Type.kFashi;
        }
        go_to_menu();
    }

    public void accept_and_evolve_hero()
    {
        if (!Define.has_call_back) { return; }
        if (Define.is_console_mode)
        {
            accept_and_evolve_hero_callback();
        }
        else
        {
            ActionParam param = new ActionParam();
            param["HeroId"] = hero.dictionary_index;
            param["EvoluteToType"] = evolve_to_type;
            NetWriter.SetUrl(GameSetting.GameHttpUrl);
            Net.Instance.Send((int)MessageID.GameActionIndex.kEvoluteHero, accept_and_evolve_hero_callback, param);
            Define.has_call_back = false;
            TimeOutManager.getInstance().start_timer();
        }
    }

    /// <summary>
    /// Defaults to null so console mode can call it without a server result; the result is never
    /// read.
    /// </summary>
    private void accept_and_evolve_hero_callback(ActionResult actionResult=null)
    {
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        // The hero is changed locally only after the reply (or at once in console mode).
        hero.type = evolve_to_type;
        hero.level = 1;
        Hero_evolve_manager heromanager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Hero_evolve_manager>(Define.UI_submenu.Hero_Evolve_Menu);
        heromanager.init(hero, type);
        if (toMenuType == Define.UI_submenu.Hero_Information_Menu)
        {
            heromanager.set_toMenuType(Define.UI_submenu.Hero_Information_Menu);
        }
        else
        {
            // After a real evolution the detail menu returns to the army menu; previewing it from
            // go_to_menu returns here instead.
            heromanager.set_toMenuType(Define.UI_submenu.Army_Menu);
        }
        TutoralManager.getInstance().Next(Define.Tutoral_Type.StartBattleTutoral);
    }

    public void go_to_menu()
    {
        Hero_evolve_manager heromanager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Hero_evolve_manager>(Define.UI_submenu.Hero_Evolve_Menu);
        heromanager.init(hero, type);
        if (toMenuType == Define.UI_submenu.Hero_Information_Menu)
        {
            heromanager.set_toMenuType(Define.UI_submenu.Hero_Information_Menu);
        }
        else
        {
            heromanager.set_toMenuType(Define.UI_submenu.FarmerEvolve_menu);
        }
        TutoralManager.getInstance().Next(Define.Tutoral_Type.StartBattleTutoral);
    }

    public void back_OnClick()
    {
        if (toMenuType == Define.UI_submenu.Hero_Information_Menu)
        {
            Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Hero_Information_Menu);
        }
        else
        {
            Heroes_menu_manager heromanager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Heroes_menu_manager>(Define.UI_submenu.Heroes_Menu);
            heromanager.set_toMenuType(Define.UI_submenu.Hero_Evolve_Menu);
        }
    }

    public void mask_onclick()
    {
        string tip = Language_manager.get_value(Define.string_type.Tip, "disable4evolve_lv");
        Common.tip(tip);
    }
}
