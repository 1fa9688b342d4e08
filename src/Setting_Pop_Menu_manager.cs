/*
 * Settings pop menu that covers volumes, which era background the home screen shows, the
 * hand-habit and lay-down-zoom toggles, exiting to login, and a phone-binding check. init copies
 * the current Define values into the widgets. The handlers write back into Define statics. The
 * toggles and era changes are saved to PlayerPrefs at once, but volumes are saved only through the
 * separate save_ methods. An era can be chosen only if Game_Data.tribe.age allows it. Network
 * actions use Define.has_call_back as the pending-request guard.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class Setting_Pop_Menu_manager : MonoBehaviour 
{
    public Slider bgm_slider;
    public Slider se_slider;
    public Transform stick_trans;
    public List<Text> age_text;
    public Text hand_habit;
    public Text lay_down_zoom;
    public GameObject switch_obj;

    /// <summary>
    /// Highlight marks eras the tribe has reached, and lowlight marks locked eras.
    /// </summary>
    private Color highlight_color = Common.set_color_by_int(255, 200, 0, 255);
    private Color lowlight_color = Common.set_color_by_int(133, 133, 133, 255);
    
    public void init()
    {
        bgm_slider.value = Define.BGM_volume;
        se_slider.value = Define.SE_volume;

        // Indices 0, 1 and 2 are cast to Define.Tribe_age both for the lock test and for the label
        // key. Example: if the tribe age casts to 1, labels 0 and 1 are highlighted and label 2 is
        // lowlighted.
        for (int i = 0; i < 3; i++)
        {
            if (i > (int)Game_Data.tribe.age)
            {
                age_text[i].color = lowlight_color;
            }
            else
            {
                age_text[i].color = highlight_color;
            }

            age_text[i].text = Language_manager.get_value(Define.string_type.Ui, "label_" + ((Define.Tribe_age)i).ToString());
        }

        reset_tick_pos();
        reset_habit_text();
        reset_lay_down_text();
        switch_obj.SetActive(Common.isCPAccountSystem());
    }

    void reset_habit_text()
    {
        // The label is always the opposite of the current habit. For example, right_hand_habit
        // true shows the left-hand label.
        string str_index = Define.right_hand_habit ? "label_left_hand" : "label_right_hand";
        hand_habit.text = Language_manager.get_value(Define.string_type.Ui, str_index);
    }

    void reset_tick_pos()
    {
        // x is -168 + 126 × panel_age, so age values 0, 1 and 2 place the tick at -168, -42 and
        // 84. y stays at -28.
        stick_trans.localPosition = Common.set_v3(-168 + (int)Define.panel_age * 126, -28, 0);
    }

    void reset_lay_down_text()
    {
        // Like the habit text, this shows the opposite state. While zoom is active, the disable
        // label is shown.
        string str_index = Define.active_lay_down_zoom ? "label_disable_lay_down" : "label_enable_lay_down";
        lay_down_zoom.text = Language_manager.get_value(Define.string_type.Ui, str_index);
    }

    /// <summary>
    ///   <para>当背景音量滑块值发生变化的时候调用.</para>
    /// </summary>
    public void bgm_volume_change(){
        // The slider value is truncated to an int, and the audio manager reapplies the volume at
        // once.
        Define.BGM_volume = (int)bgm_slider.value;
        Audio_manager.Ins().set_audio_volume();
	}

    /// <summary>
    /// 保存bgm
    /// </summary>
    public void save_bgm_volume()
    {
        // Dragging only changes the live value. Only this call persists the BGM volume.
        PlayerPrefs.SetInt("BGM_volume", Define.BGM_volume);
    }

    /// <summary>
    ///   <para>当音效音量滑块值发生变化的时候调用.</para>
    /// </summary>
    public void se_volume_change()
    { 
        // Only the value is stored here. No audio call is made.
        Define.SE_volume = (int)se_slider.value;
    }

    /// <summary>
    /// 保存音效
    /// </summary>
    public void save_se_volume()
	{
        PlayerPrefs.SetInt("SE_volume", Define.SE_volume);
    }



    /// <summary>
    /// 点击石器时代
    /// </summary>
    public void stone_age_bg_press()
    {
        // Stone Age needs no tribe-age check. The switch is skipped while the home background is
        // loading.
        if (Define.panel_age == Define.Tribe_age.Stone_Age) return;
        
        if(Define.UI_Root_mngr.is_loading_home_bg()) return;
        
        // Order used by all three era handlers: set panel_age, move the tick, reset the home
        // scene, then persist the choice and refresh the main-menu background.
        Define.panel_age = Define.Tribe_age.Stone_Age;
        reset_tick_pos();
        Define.UI_Root_mngr.home_mngr.reset_home_age();
        age_refresh();
    }

    /// <summary>
    /// 点击远古时代
    /// </summary>
    public void ancient_age_bg_press()
    {
        if (Define.panel_age == Define.Tribe_age.Ancient_Age) return;
        // Ancient Age is locked only while the tribe is still in the Stone Age. The lock tip is
        // checked before the loading check, so it shows even during loading.
        if (Game_Data.tribe.age == Define.Tribe_age.Stone_Age)
        {
            float_message();
            return;
        }
        if (Define.UI_Root_mngr.is_loading_home_bg()) return;

        Define.panel_age = Define.Tribe_age.Ancient_Age;
        reset_tick_pos();
        Define.UI_Root_mngr.home_mngr.reset_home_age();
        age_refresh();
    }

    /// <summary>
    /// 点击中世纪时代
    /// </summary>
    public void medieval_age_bg_press()
    {
        if (Define.panel_age == Define.Tribe_age.Medieval_Age) return; //已经是目前时代了,那就不要改变了

        // Medieval Age requires the tribe's age to be exactly Medieval Age.
        if (Game_Data.tribe.age != Define.Tribe_age.Medieval_Age) //目前时代不是中世纪时代
        {
            float_message();
            return;
        }
        if (Define.UI_Root_mngr.is_loading_home_bg()) return;

        Define.panel_age = Define.Tribe_age.Medieval_Age;
        reset_tick_pos();
        Define.UI_Root_mngr.home_mngr.reset_home_age();
        age_refresh();
    }


    void age_refresh()
	{
        // Stored as the enum's integer value.
        PlayerPrefs.SetInt("Panel_Age", (int)Define.panel_age);
        Define.UI_Root_mngr.refresh_main_menu_bg();
	}

    /// <summary>
    /// 切换躺下缩放
    /// </summary>
    public void lay_down_zoom_change()
    {
        Define.active_lay_down_zoom = !Define.active_lay_down_zoom;

        // Persisted as the strings "Enable" and "Disable", not as a bool.
        PlayerPrefs.SetString("Active_Lay_Down_Zoom",Define.active_lay_down_zoom ? "Enable":"Disable");
        reset_lay_down_text();
    }

    /// <summary>
    /// 切换左右手习惯
    /// </summary>
    public void hand_habit_change()
    {
        Define.right_hand_habit = !Define.right_hand_habit;
        // Persisted as "right_hand" or "left_hand", and the UI is repositioned at once.
        PlayerPrefs.SetString("Using_Habit", Define.right_hand_habit ? "right_hand" : "left_hand");
        Define.UI_Root_mngr.set_ui_position_by_habit_mode();
        reset_habit_text();
    }

    /// <summary>
    /// 点击退出游戏
    /// </summary>
    public void exit_to_start()
    {
        // Exiting is ignored while a request is pending.
        if (!Define.has_call_back) return;
        Define.UI_Root_mngr.backto_login();
    }

    /// <summary>
    /// 关闭菜单
    /// </summary>
    public void close_menu()
    {
        Define.UI_Root_mngr.close_popmenu();
    }


    void float_message()
    {
        // The tip is parented to this menu at local origin and given the locked-era text and 2.0f.
        GameObject reward_item_info_go = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/UI/Tips/TextTip");
        reward_item_info_go.transform.parent = transform;
        reward_item_info_go.transform.localPosition = new Vector3(0f, 0f, 0f);
        Text_tip tip = reward_item_info_go.GetComponent<Text_tip>();
        string str = Language_manager.get_value(Define.string_type.Ui, "warming_age_locked");
        tip.init(str, 2.0f);
    }

    /// <summary>
    /// 绑定手机号码
    /// </summary>
    public void bind_phoneNum_click()        
    {
        apply_check_phonenub_bind();
    }
    /// <summary>
    /// Sends request 10014 with the passport id to a fixed endpoint that returns JSON. The session
    /// ID is blanked only around the Send call and restored right after it returns, so later
    /// requests keep it.
    /// </summary>
    void apply_check_phonenub_bind()
    {
        if (!Define.has_call_back) return;
        NetWriter.SetUrl("http://203.0.113.10:103/default.ashx", ResponseContentType.Json, true);
        ActionParam action = new ActionParam();
        action["Handler"] = "CheckPhoneBind";
        action["PassportId"] = GameSetting.Instance.Pid;
        string save = NetWriter.SessionID;
        NetWriter.setSessionID(string.Empty);

        Net.Instance.Send(10014, CheckPhoneBindCallClick, action, true);
        NetWriter.setSessionID(save);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }
    void CheckPhoneBindCallClick(ActionResult actionResult)
    {
        // The pending flag and the timer are restored before MSG is parsed, so a non-numeric MSG
        // makes int.Parse throw after the guard is already released.
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        string str = actionResult["MSG"].ToString();
        int code = int.Parse(str);
        // A code of 1 shows the already-bound tip. Any other value opens the binding pop menu.
        if (code == 1)//已绑定
        {
            tip("该账户已绑定手机号码");
        }
        else
        {
            BindPhoneNub_popmenu pop = Define.UI_Root_mngr.open_popmenu_and_get_manager<BindPhoneNub_popmenu>(Define.UI_popmenu.bangdingshouji_popmenu, false);
            pop.init();
        }
    }

    /// <summary>
    /// Unlike float_message, the tip is neither parented to this menu nor repositioned.
    /// </summary>
    void tip(string info)
    {
        GameObject reward_item_info_go = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/UI/Tips/TextTip");
        Text_tip tip = reward_item_info_go.GetComponent<Text_tip>();
        string str = info;
        tip.init(str, 2.0f);
    }
}
