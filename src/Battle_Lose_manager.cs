/*
 * Shows the defeat panel after a lost battle and sends the player onward. Enabling the object pops
 * the panel in, plays the defeat sound and arms a five-second auto-close. The buttons either retry
 * the boss fight through server request 1068, or close the panel, reload the map and, once the UI
 * switch finishes, open a hero menu. Define.has_call_back is shared with other network code as a
 * one-request-at-a-time flag: it is cleared when a request is sent and set again in the response
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class Battle_Lose_manager : MonoBehaviour
{

    private static UI_Root_manager.Manual_CallBack manual_callBack_1;
    private static UI_Root_manager.Manual_CallBack manual_callBack_2;
    private static UI_Root_manager.Manual_CallBack manual_callBack_3;
    private static UI_Root_manager.Manual_CallBack manual_callBack_4;

    public GameObject panal;
    public float rotate_time = 1.0f;
    public float fade_in_time = 1.0f;
    public float fade_out_time = 1.0f;

    public Image light_1;
    public Image light_2;

    public List<GameObject> btns = new List<GameObject>();

    public bool is_battle_layer = true;

    // Use this for initialization
    void Start()
    {
        // Recentres the panel once; OnEnable only rescales it, so this position holds for every
        // later showing.
        panal.transform.localPosition = new Vector3(0f, 0f, 0f);

        // fade_in and fade_out hand over to each other through OnComplete, so both lights pulse
        // between transparent and opaque every second for as long as the tweens live.
        fade_in();
    }

    void fade_in()
    {
        light_1.DOFade(1f, 1f);
        light_2.DOFade(1f, 1f).OnComplete(fade_out);
    }

    void fade_out()
    {
        light_1.DOFade(0f, 1f);
        light_2.DOFade(0f, 1f).OnComplete(fade_in);
    }

    private void OnEnable()
    {
        // Every button gets the same visibility, which is shown only while Common.get_menu_state
        // reports Army_Menu as true.
        for(int i = 0; i < btns.Count; i++)
        {
            if (Common.get_menu_state(Define.UI_submenu.Army_Menu))
            {
                btns[i].SetActive(true);
            }
            else
            {
                btns[i].SetActive(false);
            }
        }

        // Scale starts at zero with z kept at 1, so start_anim can grow it to full size with an
        // overshoot.
        panal.transform.localScale = new Vector3(0f, 0f, 1f);

        start_anim();

        // The panel closes itself after five seconds, and cancelling first keeps a re-enable from
        // stacking a second timer. In the battle layer it returns to the map; elsewhere it only
        // switches the map and hides.
        if (is_battle_layer)
        {
            CancelInvoke("back_onclick");
            Invoke("back_onclick", 5f);
        } else
        {
            CancelInvoke("tuanmie_onclick");
            Invoke("tuanmie_onclick", 5f);
        }
    }

    void start_anim()
    {
        panal.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
        Audio_manager.Ins().play_battle_lose_sound();
    }

    public void replay_onclick()
    {
        apply_boss_battle();
    }

    private void apply_boss_battle()
    {
        // A request is still awaiting its response, so the tap is ignored rather than sending a
        // second one.
        if (!Define.has_call_back)
        {
            return;
        }

        ActionParam param = new ActionParam();
        // The retry targets the same area, stage and difficulty that was just lost.
        param["BigLevel"] = Game_Data.current_map_area.main_index;
        param["SmallLevel"] = Game_Data.current_map_area.stage_index;
        param["Difficulty"] = Game_Data.current_map_area.difficulty;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1068, RequestFightCallback, param, true);
        Define.has_call_back = false;

        TimeOutManager.getInstance().start_timer();
    }

    private void RequestFightCallback(ActionResult actionResult)
    {
        // Only the back_onclick timer is cancelled here. The response hides the panel, clears the
        // stored boss, restarts manual battle and switches the map, then starts the boss fight one
        // second later.
        CancelInvoke("back_onclick");
        gameObject.SetActive(false);
        Define.current_boss.Clear();
        Define.UI_Root_mngr.manual_mngr.battle_again();
        Define.UI_Root_mngr.battle_mngr.switch_map(false);

        Invoke("fight_boss", 1.0f);

        // Releases the shared request flag and stops the timeout timer started in
        // apply_boss_battle.
        Define.has_call_back = true;

        TimeOutManager.getInstance().stop_timer();
    }

    private void fight_boss()
    {
        Define.UI_Root_mngr.battle_mngr.combat_mngr.ready_to_fight_boss();
    }

    public void back_onclick()
    {
        CancelInvoke("back_onclick");
        gameObject.SetActive(false);
        // Zeroing searching_time resets the area's search progress before the map is reloaded.
        Game_Data.current_map_area.searching_time = 0.0f;
        Define.UI_Root_mngr.exit_maunul_mode_and_reload_map();
    }

    public void tuanmie_onclick()
    {
        Define.UI_Root_mngr.battle_mngr.switch_map(false);
        CancelInvoke("tuanmie_onclick");
        gameObject.SetActive(false);
    }

    public void to_format_onclick()
    {
        // back_onclick starts the map reload first; the SwitchComplete handler assigned afterwards
        // runs when that switch finishes.
        back_onclick();

        Define.UI_Root_mngr.SwitchComplete = ( ()=> {

            // The handler clears itself first, so it runs for this one switch and not for later
            // ones.
            Define.UI_Root_mngr.SwitchComplete = null;
            Game_Data.copy_to_formation_plan_list(false);
            Heros_Format_Menu heros_Format_Menu = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Heros_Format_Menu>(Define.UI_submenu.Heroes_format_menu, false, true);
            heros_Format_Menu.init(false);
            heros_Format_Menu.set_toMenuType(Define.UI_submenu.Army_Menu);
            Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Army_Menu);

        });
    }

    public void to_skill_up_onclick()
    {
        back_onclick();

        Define.UI_Root_mngr.SwitchComplete = ( ()=> {

            Define.UI_Root_mngr.SwitchComplete = null;
            Hero_upgrade_manager hero_upgrade_manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Hero_upgrade_manager>(Define.UI_submenu.Hero_Upgrade_Menu, false, false);
            hero_upgrade_manager.set_toMenuType(Define.UI_submenu.Army_Menu);
            Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Army_Menu);

        });
    }

    public void to_totem_onclick()
    {
        back_onclick();

        Define.UI_Root_mngr.SwitchComplete = ( ()=> {

            Define.UI_Root_mngr.SwitchComplete = null;
            // Same steps as to_hero_infomation: opens the heroes menu with Hero_Information_Menu
            // as its target type.
            Heroes_menu_manager heroes_menu_manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Heroes_menu_manager>(Define.UI_submenu.Heroes_Menu, false, false);
            heroes_menu_manager.set_toMenuType(Define.UI_submenu.Hero_Information_Menu);
            Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Army_Menu);

        });
    }

    public void to_hero_infomation()
    {
        back_onclick();

        Define.UI_Root_mngr.SwitchComplete = ( ()=> {

            Define.UI_Root_mngr.SwitchComplete = null;
            Heroes_menu_manager heroes_menu_manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Heroes_menu_manager>(Define.UI_submenu.Heroes_Menu, false, false);
            heroes_menu_manager.set_toMenuType(Define.UI_submenu.Hero_Information_Menu);
            Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Army_Menu);

        });
    }
}
