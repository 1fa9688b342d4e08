/*
 * Runs the step-by-step tutorial overlay. Each step is read from Base_Data.tutor_step under the
 * key "<type name>_<step>", which sets the mask, text, portrait, finger pointer and whether
 * tapping the background advances. show_tutoral_bytype starts or resumes a tutorial, and
 * show_byStep reopens the menu a saved step belongs to. init_ui draws the current step, advances
 * currentStep and reports it to the server through request 1070, while Next and bg_onclick move on
 * until currentStep reaches TotalStep. Progress lives in Game_Data.tutor_data, and
 * Define.has_call_back serialises the requests, with pending sends retried every 0.1 seconds.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class TutoralManager : MonoBehaviour
{
    public delegate void OnClickDelegate();
    
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    private static TutoralManager Instance;
    /// <summary>
    /// Optional hook run by bg_onclick before the tutorial advances; this class never clears it.
    /// </summary>
    public OnClickDelegate OnClick = null;
    
    public Image BgImg;
    public GameObject Mask;
    public Transform TutoralTextBg;
    public Image headImg;
    public Text infoText;
    public GameObject fingerAnim;
    public List<Sprite> headicon_list = new List<Sprite>();
    public Button BgButton;
    public Tip_popmenu tip_pop_menu;
    public GameObject Panal;
    public Smart_Mask smart_mask;



    /// <summary>
    /// Null means no tutorial is running, and show_tutoral_bytype refuses to start another until it
    /// returns to Null.
    /// </summary>
    [HideInInspector]
    public Define.Tutoral_Type current_type = Define.Tutoral_Type.Null;
    private Dictionary<string, Sprite> bgSpriteMap = new Dictionary<string, Sprite>();

    public bool skip = false;
    /// <summary>
    /// Step count for current_type, read from Base_Data.tutor when the tutorial starts; saved
    /// progress at or above it counts as complete.
    /// </summary>
    private int TotalStep = 0;
    /// <summary>
    /// init_ui shows step currentStep and then increments it, so while a step is on screen this
    /// holds that step's number plus one.
    /// </summary>
    [HideInInspector]
    public int currentStep = 0;


    /// <summary>
    /// Vertical positions for the text box, indexed by the step data's info_pos, which must
    /// therefore be 0 to 3.
    /// </summary>
    private int[] info_pos = { 300, -36, -420, -10000 };
    /// <summary>
    /// Step read back from Game_Data.tutor_data and compared against currentStep.
    /// </summary>
    private int temp_step = 0;

    private int indexMax = 0;

    /// <summary>
    /// Full text of the current step; the rolling display builds toward it and jumps to it when cut
    /// short.
    /// </summary>
    private string orgInfo = string.Empty;

    /// <summary>
    /// Seconds between revealed pieces while the text rolls.
    /// </summary>
    private float rollSpeed = 0.05f;
    private bool start_roll_state = false;

    private int startIndex = 0;

    /// <summary>
    /// Tracks whether the revealed text is inside an opened colour span, so Update can close it.
    /// </summary>
    private bool string_color_mark = false;

    private float timer = 0f;

    private Regex reg = new Regex("<\\S*?>");
    private List<string> infolist = new List<string>();

    private string tmp_string = string.Empty;

    public static TutoralManager getInstance()
    {
        return Instance;
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // Every instance, including later ones, starts with no tutorial running and the tip popup
        // hidden.
        current_type = Define.Tutoral_Type.Null;

        tip_pop_menu.gameObject.SetActive(false);
    }

    public void show_tutoral_bytype(Define.Tutoral_Type type)
    {
        // Guards, in order: tutorials switched off by skip, this type already complete, or another
        // tutorial already running.
        if (skip)
        {
            return;
        }

        if (get_tutoral_state(type))
        {
            return;
        }

        if (current_type != Define.Tutoral_Type.Null)
        {
            return;
        }


        // The UI is forced into right-hand layout and popups are closed before the overlay
        // appears; Next restores the habit layout when the tutorial ends.
        Define.UI_Root_mngr.force_right_hand_mode();
        Define.UI_Root_mngr.close_all_popmenus();

        current_type = type;
        string name = current_type.ToString();
        TotalStep = Base_Data.tutor[name].step;

        // Resume point from saved progress, where 0 means a fresh start.
        temp_step = get_tutoral_step(current_type);

        currentStep = temp_step;

        if (temp_step > 0)
        {
            int menu = get_tutoral_menu(type, temp_step);
            // A FirstTutoral resumed at saved step 7 or lower restarts from step 0, so saved step
            // 5 shows FirstTutoral_0. Any other resumed tutorial hands over to show_byStep with
            // the menu index stored for that step.
            if (current_type == Define.Tutoral_Type.FirstTutoral && currentStep <= 7)
            {
                currentStep = 0;
            }
            else
            {
                show_byStep(menu, temp_step);
                return;
            }
        }

        Panal.SetActive(true);

        // If text was rolling, it is completed at once and the step is redrawn half a second later
        // by delay_time instead of immediately.
        if (start_roll_state)
        {
            infoText.text = orgInfo;
            start_roll_state = false;
            CancelInvoke("delay_time");
            Invoke("delay_time", 0.5f);
            return;
        }

        init_ui();
    }

    public void Next(Define.Tutoral_Type type)
    {
        if (skip)
        {
            return;
        }

        // Calls when no tutorial runs, or for a different type, are ignored.
        if (current_type == Define.Tutoral_Type.Null)
        {
            return;
        }

        if (type != current_type)
        {
            return;
        }

        temp_step = get_tutoral_step(type);
        // Saved progress ahead of the in-memory step means this call is stale, so nothing
        // advances.
        if (temp_step > currentStep)
        {
            return;
        }

        // With TotalStep 10, steps 0 to 9 are drawn, currentStep reaches 10, and the next call
        // lands here. Completion goes straight to SendTutoralOkCallback, which saves locally and
        // closes the panel, and the layout returns to the player's habit mode.
        if (currentStep >= TotalStep)
        {
            SendTutoralOkCallback(null);

            Define.UI_Root_mngr.set_ui_position_by_habit_mode();

            return;
        }


        // Same cut-short handling as in show_tutoral_bytype, with a 0.2-second redraw delay.
        if (start_roll_state)
        {
            infoText.text = orgInfo;
            start_roll_state = false;
            CancelInvoke("delay_time");
            Invoke("delay_time", 0.2f);
            return;
        }

        init_ui();
    }

    private void show_byStep(int menu, int _step)
    {
        // Menu index 0 means the step belongs to no menu, so only the overlay is shown.
        if (menu != 0)
        {
        // Each case opens the menu the saved step lives in and may rewind _step to an earlier step
        // of that menu.
        switch ((Define.UI_submenu)menu)
        {
            case Define.UI_submenu.FarmerEvolve_menu:
                // Cases that need a hero take the first entry after sort_hero_list, so
                // sorted_hero_index must hold at least one entry.
                Game_Data.sort_hero_list(false);
                Hero hero_1 = Game_Data.heroes[Game_Data.sorted_hero_index[0]];
                FarmerEvolve_menu_manager fenylf = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<FarmerEvolve_menu_manager>((Define.UI_submenu)menu, false, false);
                Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Army_Menu);
                fenylf.init(hero_1);
                break;
            case Define.UI_submenu.Hero_Evolve_Menu:
                Game_Data.sort_hero_list(false);
                Hero hero_2 = Game_Data.heroes[Game_Data.sorted_hero_index[0]];
                Hero_evolve_manager hero_evolve_manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Hero_evolve_manager>((Define.UI_submenu)menu, false, false);
                Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Army_Menu);
                hero_evolve_manager.init(hero_2, Define.Hero_Type.kZhanshi);
                break;
            case Define.UI_submenu.Hero_Upgrade_Menu:
                Game_Data.sort_hero_list(false);
                Hero hero_3 = Game_Data.heroes[Game_Data.sorted_hero_index[0]];
                // A first hero below level 10 resumes at step 8; at level 10 or above the saved
                // step is kept.
                if (hero_3.level >= 10)
                {

                }
                else
                {
                    _step = 8;
                }
                Define.UI_Root_mngr.switch_to_submenu((Define.UI_submenu)menu, false, false);
                Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Army_Menu);
                break;
            case Define.UI_submenu.Heroes_format_menu:
                Game_Data.copy_to_formation_plan_list(false);
                Heros_Format_Menu heros_Format_Menu = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Heros_Format_Menu>(Define.UI_submenu.Heroes_format_menu, false, true);
                Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Army_Menu);
                heros_Format_Menu.init(false);
                heros_Format_Menu.set_toMenuType(Define.UI_submenu.Army_Menu);
                // The format menu always resumes at step 17.
                _step = 17;
                break;
            case Define.UI_submenu.Field_Menu:
                // Field steps are remapped in sequence, each check seeing the result of the one
                // before. Saved 2 to 5 become 2, 6 and 7 become 5, 8 becomes 7 and 9 becomes 8,
                // while any step resumes at 7 if the first field is in the harvest state.
                if (_step >= 2 && _step <= 5)
                {
                    _step = 2;
                }
                if (_step >= 6 && _step <= 7)
                {
                    _step = 5;
                }
                if (_step >= 7 && _step <= 8)
                {
                    _step = 7;
                }
                if (_step >= 9 && _step < 10)
                {
                    _step = 8;
                }
                if (Game_Data.fields[0].state == Define.Field_state.kHarvest)
                {
                    _step = 7;
                }
                Define.UI_Root_mngr.switch_to_submenu((Define.UI_submenu)menu, false, false);
                Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Manor_Menu);
                break;
            case Define.UI_submenu.Op_Menu:
                // Only the field tutorial acts here, resuming at step 9.
                if (current_type == Define.Tutoral_Type.FieldTutoral)
                {
                    _step = 9;
                    Define.UI_Root_mngr.switch_to_submenu((Define.UI_submenu)menu, false, false);
                    Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Op_Menu);
                }
                break;
            case Define.UI_submenu.Shop_menu:
                break;
            case Define.UI_submenu.Manor_Menu:
                if (current_type == Define.Tutoral_Type.FishingTutoral)
                {
                }
                // The field tutorial resumes at step 1; other tutorials keep their saved step.
                if(current_type == Define.Tutoral_Type.FieldTutoral)
                {
                    _step = 1;
                }
                Define.UI_Root_mngr.switch_to_submenu((Define.UI_submenu)menu, false, false);
                Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Manor_Menu);
                break;
            case Define.UI_submenu.Heroes_Menu:
                break;
            case Define.UI_submenu.Hero_Information_Menu:
                if (current_type == Define.Tutoral_Type.FieldTutoral)
                {
                    // The field tutorial at step 12 or later resumes at 13.
                    if(_step >= 12)
                    {
                        _step = 13;
                    }
                }
                Game_Data.sort_hero_list(false);
                Hero hero = Game_Data.heroes[Game_Data.sorted_hero_index[0]];
                Hero_information_manager hero_information_manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Hero_information_manager>(Define.UI_submenu.Hero_Information_Menu, false, false);
                Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Army_Menu);
                hero_information_manager.init_menu(hero);
                break;
            case Define.UI_submenu.Totem_equip_menu:
                if (current_type == Define.Tutoral_Type.Totem_Tutoral)
                {
                    // A totem tutorial saved at step 9 or lower resumes at 7; later steps are
                    // kept.
                    if(_step <= 9)
                    {
                        _step = 7;
                    }
                    Game_Data.sort_hero_list(false);
                    Hero hero_4 = Game_Data.heroes[Game_Data.sorted_hero_index[0]];
                    totem_equip_menu_manager totem_equip_menu_manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<totem_equip_menu_manager>(Define.UI_submenu.Totem_equip_menu, false, false);
                    Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Army_Menu);
                    totem_equip_menu_manager.init_menu(hero_4, 0);
                }
                break;
            case Define.UI_submenu.Totem_Hecheng_menu:
                if (current_type == Define.Tutoral_Type.Totem_Tutoral)
                {
                    // Saved step 5 or lower resumes at 1, and 6 or higher at 6.
                    if (_step <= 5)
                    {
                        _step = 1;
                    }
                    if(_step >= 6)
                    {
                        _step = 6;
                    }
                    totem_hecheng_menu_manager totem_hecheng_menu_manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<totem_hecheng_menu_manager>(Define.UI_submenu.Totem_Hecheng_menu, false, false);
                    Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Army_Menu);
                }
                break;
            case Define.UI_submenu.Gods_Menu:
                // The gods menu rewinds to step 1 up to saved step 4, otherwise to 5.
                if (_step <= 4)
                {
                    _step = 1;
                }
                else
                {
                    _step = 5;
                }
                Gods_menu_manager gods_menu_manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Gods_menu_manager>((Define.UI_submenu)menu, false, false);
                Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Army_Menu);
                gods_menu_manager.set_scroll_disable(false);
                break;
            case Define.UI_submenu.Fish_menu:
                // From step 2 on, fishing restarts at step 1 with the manor menu open instead of
                // the fish menu; below 2 no menu is switched.
                if (_step >= 2)
                {
                    _step = 1;
                    Manor_menu_manager manor_menu_manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Manor_menu_manager>(Define.UI_submenu.Manor_Menu, false, false);
                    Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(Define.UI_submenu.Manor_Menu);
                }
                break;
            default:
                Define.UI_Root_mngr.switch_to_submenu((Define.UI_submenu)menu, false, false);
                break;
        }
        }



        Panal.SetActive(true);

        // The remapped step becomes the one init_ui draws next.
        currentStep = _step;

        if (start_roll_state)
        {
            infoText.text = orgInfo;
            start_roll_state = false;
            CancelInvoke("delay_time");
            Invoke("delay_time", 0.2f);
            return;
        }

        init_ui();
    }

    void Update()
    {
        // Every rollSpeed seconds one more piece of infolist is appended; once all are shown, the
        // full orgInfo replaces the built text and rolling stops.
        if (start_roll_state)
        {
            timer += Time.deltaTime;

            if (timer >= rollSpeed)
            {
                if (startIndex < indexMax)
                {
                    tmp_string += infolist[startIndex];
                    // A piece longer than one character flips string_color_mark. While it is set,
                    // "</color>" is added to the displayed text only, so the partial text keeps a
                    // closed colour span without changing tmp_string.
                    if(infolist[startIndex].Length >1)
                    { 
                        string_color_mark = !string_color_mark;
                    }
                    infoText.text = tmp_string;
                    if (string_color_mark)
                    {
                        infoText.text += "</color>";
                    }
                    startIndex++;
                }
                else
                {
                    infoText.text = orgInfo;
                    start_roll_state = false;
                }

                // The timer resets after each tick whether or not a piece was added.
                timer = 0f;
            }
        }
    }

    public void bg_onclick()
    {
        // While text rolls, a tap only finishes the text; the next tap advances.
        if(start_roll_state)
        {
            show_info();
            return;
        }

        if (OnClick != null)
        {
            OnClick();
        }
        // These checks see currentStep after init_ui's increment, so currentStep 1 means step 0 is
        // on screen. At those points the tap also opens the menu the next step needs before Next
        // draws it.
        if (current_type == Define.Tutoral_Type.Totem_Tutoral && currentStep == 1)
        {
            totem_hecheng_menu_manager totem_hecheng_menu_manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<totem_hecheng_menu_manager>(Define.UI_submenu.Totem_Hecheng_menu, false, false);
        }
        if (current_type == Define.Tutoral_Type.Totem_Tutoral && currentStep == 6)
        {
            Game_Data.sort_hero_list(false);
            Hero hero_3 = Game_Data.heroes[Game_Data.sorted_hero_index[0]];
            Hero_information_manager hero_information_manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Hero_information_manager>(Define.UI_submenu.Hero_Information_Menu, false, false);
            hero_information_manager.init_menu(hero_3);
        }
        if (current_type == Define.Tutoral_Type.God_Tutoral && currentStep == 1)
        {
            Gods_menu_manager gods_menu_manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Gods_menu_manager>(Define.UI_submenu.Gods_Menu, false, false);
            gods_menu_manager.set_scroll_disable(false);
        }
        if (current_type == Define.Tutoral_Type.FishingTutoral && currentStep == 1)
        {
            Manor_menu_manager manor_menu_manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Manor_menu_manager>(Define.UI_submenu.Manor_Menu, false, false);
        }
        Next(current_type);
    }
    

    void show_info()
    {
        infoText.text = orgInfo;
        start_roll_state = false;
    }

    private void set_bg_click_enable(bool state)
    {
        BgButton.enabled = state;
    }

    private void init_ui()
    {
        string name = current_type.ToString();

        // FieldTutoral at step 3, for example, reads "FieldTutoral_3".
        string stepmap = name + "_" + currentStep;
        Tutoral_Step_Data one_map = Base_Data.tutor_step[stepmap];

        // full_screen darkens everything; otherwise smart_mask gets the step's top_left and
        // bottom_right corners, with need_click as its flag.
        if (one_map.full_screen == 1)
        {
            smart_mask.init_black();
        }else if(one_map.need_click == 1)
        {
            smart_mask.init(one_map.top_left, one_map.bottom_right,true);
        }else
        {
            smart_mask.init(one_map.top_left, one_map.bottom_right, false);
        }


        orgInfo = Language_manager.get_value(Define.string_type.Tutoral, one_map.des_key);

        // orgInfo is split into pieces for the rolling display, and the roll state is reset so
        // nothing from the previous step carries over.
        infolist = Common.Regex_Split(orgInfo);

        string_color_mark = false;

        tmp_string = string.Empty;
        infoText.text = orgInfo;
        indexMax = infolist.Count;
        startIndex = 0;
        // The text is shown whole at once here, since start_roll_state is left false.
        start_roll_state = false;


        TutoralTextBg.localPosition = new Vector2(0f, info_pos[one_map.info_pos]);

        // headicon_type is 1-based, so type 1 selects headicon_list[0].
        headImg.sprite = headicon_list[one_map.headicon_type - 1];


        if (one_map.need_finger == 1)
        {
            fingerAnim.SetActive(true);

            // DOKill stops any finger tween still running, so the new 0.2-second move starts from
            // where the finger stands.
            fingerAnim.transform.DOKill();
            fingerAnim.transform.DOLocalMove(one_map.finger_pos,0.2f);
        }
        else
        {
            fingerAnim.SetActive(false);
        }

        // need_click also decides whether tapping the background reaches bg_onclick.
        if (one_map.need_click == 1)
        {
            BgButton.enabled = true;
        }
        else
        {
            BgButton.enabled = false;
        }

        // The increment happens after drawing, so currentStep now names the next step, and this is
        // the value apply_tutoral_step reports and saves.
        currentStep++;

        apply_tutoral_step();
    }

    /// <summary>
    /// Redraw scheduled after rolling text is cut short.
    /// </summary>
    void delay_time()
    {
        init_ui();
    }

    #region 跳过新手引导处理

    public void skip_btn_click()
    {

    }

    public void skip_tutoral()
    {
    }

    #endregion

    /// <summary>
    /// Reports completion of the whole tutorial, polling every 0.1 seconds until no other request
    /// is outstanding.
    /// </summary>
    private void apply_tutoral_ok()
    {
        if (!Define.has_call_back)
        {
            CancelInvoke("delay");
            Invoke("delay", 0.1f);
            return;
        }

        delay();
    }

    private void delay()
    {
        if (!Define.has_call_back)
        {
            CancelInvoke("delay");
            Invoke("delay", 0.1f);
            return;
        }

        ActionParam param = new ActionParam();
        // This request sends the type index minus one and TotalStep as the step; delay2 sends the
        // type index unchanged and the current step.
        param["Index"] = (int)current_type - 1;
        param["step"] = TotalStep;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1070, SendTutoralOkCallback, param, true);

        // Holds the shared lock until SendTutoralOkCallback releases it.
        Define.has_call_back = false;

        TimeOutManager.getInstance().start_timer();
    }

    private void SendTutoralOkCallback(ActionResult actionResult)
    {
        // Marks the type complete, hides the overlay and resets to no tutorial. It ignores
        // actionResult and is also called with null to finish without a server round trip, where
        // it still releases the lock and stops the timer.
        save_tutoral_state(current_type);


        Panal.SetActive(false);

        currentStep = 0;
        current_type = Define.Tutoral_Type.Null;

        Define.has_call_back = true;

        TimeOutManager.getInstance().stop_timer();
    }

    public void apply_tutoral_step()
    {
        // Same polling as apply_tutoral_ok: cancelling before each Invoke keeps only one retry
        // pending.
        if (!Define.has_call_back)
        {
            CancelInvoke("delay2");
            Invoke("delay2", 0.1f);
            return;
        }

        delay2();
    }

    private void delay2()
    {
        if (!Define.has_call_back)
        {
            CancelInvoke("delay2");
            Invoke("delay2", 0.1f);
            return;
        }

        // Past the last step, the tutorial closes locally instead of reporting.
        if (currentStep > TotalStep)
        {
            SendTutoralOkCallback(null);

            return;
        }

        ActionParam param = new ActionParam();
        param["Index"] = (int)current_type;
        param["step"] = currentStep;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1070, SendTutoralOkCallback2, param, true);

        Define.has_call_back = false;

        TimeOutManager.getInstance().start_timer();
    }

    private void SendTutoralOkCallback2(ActionResult actionResult)
    {
        // The step is written to tutor_data only after the server answers, and that saved value is
        // what resumes and get_tutoral_state read.
        save_tutoral_step(current_type, currentStep);
        Define.has_call_back = true;

        TimeOutManager.getInstance().stop_timer();
    }

    void save_tutoral_state(Define.Tutoral_Type type)
    {
        TutoralSData t_data = Game_Data.tutor_data[type];
        // Writing TotalStep makes get_tutoral_state return true for this type from now on.
        t_data.step = TotalStep;
    }

    public bool get_tutoral_state(Define.Tutoral_Type type)
    {
        TutoralSData t_data = Game_Data.tutor_data[type];

        string name = type.ToString();
        int totalstrp = Base_Data.tutor[name].step;

        // Complete when saved progress is at or past the step count in Base_Data.tutor.
        if (t_data.step >= totalstrp)
        {
            return true;
        }
        return false;
    }

    void save_tutoral_step(Define.Tutoral_Type type, int step)
    {
        TutoralSData t_data = Game_Data.tutor_data[type];
        t_data.step = step;

        save_tutoral_menu(type);
    }

    int get_tutoral_step(Define.Tutoral_Type type)
    {
        TutoralSData t_data = Game_Data.tutor_data[type];

        int step = t_data.step;
        return step;
    }

    void save_tutoral_menu(Define.Tutoral_Type type)
    {
    }

    int get_tutoral_menu(Define.Tutoral_Type type, int step)
    {
        // The key is built from current_type rather than the type argument; show_tutoral_bytype
        // sets current_type first, so the two match there.
        string name = current_type.ToString();
        string stepmap = name + "_" + step;
        Tutoral_Step_Data one_map = Base_Data.tutor_step[stepmap];

        return one_map.menu_index;
    }

    void clear_tutoral_state(Define.Tutoral_Type type)
    {
        // Resets the saved step to 0 and zeros both PlayerPrefs keys for the type.
        save_tutoral_step(type, 0);

        string key = "Tutoral_Type_" + type.ToString() + "_Menu";
        PlayerPrefs.SetInt(key, 0);

        string key2 = "Tutoral_Type_" + type.ToString();
        PlayerPrefs.SetInt(key2, 0);


    }

    public bool getTutoralState()
    {
        return Panal.activeSelf ? true : false;
    }

    public void close()
    {
        // Hides the overlay without saving or reporting; saved progress stays, so
        // show_tutoral_bytype can resume later.
        Panal.SetActive(false);
        currentStep = 0;
        current_type = Define.Tutoral_Type.Null;
    }
}
