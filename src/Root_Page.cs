/*
 * Drives the title page. Its buttons start a console-mode game from fresh or saved data, start a
 * client game through the login scene, skip to the main scene, or change stored preferences. While
 * loading, update_loading_bar fills the bar from a progress value capped at 1600, starts the
 * battle music at 924, and at 1600 begins the server state request. That request waits for
 * Define.has_call_back, sends command 10010, and its callback either shows the returned message
 * and quits, or moves on to a channel login or the login scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 618
#pragma warning disable 612

public class Root_Page :MonoBehaviour
{
	public Image loading_bar_img;
	public GameObject game_btn;

    private float loading_process = 0;
    private bool has_loading_music = false;

    /// <summary>
    /// Builds fresh Game_Data, marks every tutorial finished, then loads the op scene.
    /// </summary>
    public void new_game_console_mode()
    {
        Define.is_console_mode = true;
        Game_Data.new_game_data();
        finish_tutorials();
        Application.LoadLevelAsync("op");
    }

    /// <summary>
    /// Restores a console game by reading each saved key from UserData into its Game_Data field,
    /// sorts the hero list, finishes the tutorials and loads the op scene. Game_Data fields not
    /// read here keep whatever they already hold.
    /// </summary>
    public void load_game_data()
    {
        Game_Data.tribe = UserData.getInstance().GetObject<Tribe>("tribe");
        Game_Data.warehouse_stock = UserData.getInstance().GetObject<Stock>("warehouse_stock");
        Game_Data.gods = UserData.getInstance().GetDictionary<int, God>("gods");
        Game_Data.current_gods = UserData.getInstance().GetList<int>("current_gods");
        Game_Data.heroes = UserData.getInstance().GetDictionary<int, Hero>("heroes");
        Game_Data.the_army_hero_index = UserData.getInstance().GetList<int>("the_army_hero_index");
        Game_Data.the_arena_hero_index = UserData.getInstance().GetList<int>("the_arena_hero_index");
        Game_Data.current_map_area = UserData.getInstance().GetObject<Map_Area>("current_map_area");
        Game_Data.fields = UserData.getInstance().GetList<Field>("fields");
        Game_Data.sort_hero_list();
        finish_tutorials();
        Define.is_console_mode = true;
        Application.LoadLevelAsync("op");
    }

    // A console game has no server to report tutorial steps to (1070): every tutorial of the
    // table starts finished, at its step count.
    private void finish_tutorials()
    {
        foreach (Tutoral_Data tutor in Base_Data.tutor.Values)
        {
            // Enum.Parse throws if a table type string names no Define.Tutoral_Type member, and an
            // existing entry for that type is overwritten.
            Define.Tutoral_Type type = (Define.Tutoral_Type)Enum.Parse(typeof(Define.Tutoral_Type), tutor.type);
            Game_Data.tutor_data[type] = new TutoralSData { index = (int)type, step = tutor.step };
        }
    }

	public void new_game_client_mode()
    {
        Define.is_console_mode = false;
		Application.LoadLevelAsync("login");
    }

    public void skip_op()
    {
        Application.LoadLevelAsync("main");
    }

    public void Clean_Data()
    {
        // Removes every PlayerPrefs key, including habit_mode and manual_panel_layout below.
        PlayerPrefs.DeleteAll();
    }

    public void switch_habit_mode()
    {
        int t = PlayerPrefs.GetInt("habit_mode", 0);
        // Toggles between 0 and 1: 1 - 0 gives 1 and 1 - 1 gives 0.
        PlayerPrefs.SetInt("habit_mode", 1 - t);
    }

    /// <summary>
    /// Cycles the stored layout through 0, 1, 2 and back to 0.
    /// </summary>
    public void switch_mannual_panel_layout()
    {
        int t = PlayerPrefs.GetInt("manual_panel_layout", 0);
        ++t;
        if (t >= 3)
        {
            t = 0;
        }
        PlayerPrefs.SetInt("manual_panel_layout", t);
    }

    /// <summary>
    /// Progress is capped at 1600 and mapped to a 0–1 fill, e.g. 800 gives 0.5. The music load
    /// fires once, on the first call that reaches 924. The server request starts on every call at
    /// 1600 made while no level is loading.
    /// </summary>
    public void update_loading_bar(float new_process)
    {
        if (new_process > 1600)
        {
            new_process = 1600;
        }

        loading_process = (new_process / (float)1600);

        loading_bar_img.fillAmount = loading_process;

        if (new_process >= 924f && has_loading_music == false)
        {
            has_loading_music = true;
            Audio_manager.Ins().load_battle_music(this, 924f);
        }

        if (new_process >= 1600 &&Application.isLoadingLevel == false)
        {
            apply_gameserver_state();
        }
    }
    
	/// <summary>
	/// delay_apply reschedules itself every 0.1 s until has_call_back is true. It then sends
	/// request 10010 and sets the flag back to false, so further calls wait until apply_callback
	/// sets it true again.
	/// </summary>
	private void apply_gameserver_state()
	{
        if (Define.has_call_back == false)
        {
            Invoke("delay_apply", 0.1f);
        }

        delay_apply();
	}

    private void delay_apply()
    {
        if(Define.has_call_back == false)
        {
            CancelInvoke("delay_apply");
            Invoke("delay_apply", 0.1f);
            return;
        }

        NetWriter.SetUrl("http://203.0.113.10:90/Service.aspx", ResponseContentType.Stream, true);
        Net.Instance.Send(10010, this.apply_callback, null, true);


        Define.has_call_back = false;
        // The timeout timer runs from the send until apply_callback stops it.
        TimeOutManager.getInstance().start_timer();
    }

    private void apply_callback(ActionResult result)
    {
        Define.has_call_back = true;

        TimeOutManager.getInstance().stop_timer();

        // MSG is read as flag|text. A flag of 0 shows the text in a warning whose confirm quits
        // the app. Any other flag goes to the channel login for the two story channels, or to the
        // login scene otherwise. Both parts must be present, or the parse and index below throw.
        string str = result["MSG"].ToString();

        string[] strs = str.Split('|');
        int flag = int.Parse(strs[0]);
        string information = strs[1];
        Common.log(str);
        if (flag == 0)
        {
            WarningManager.getInstance().showMessage(new WarningModel(information, new WarningResult(() =>
            {
                Application.Quit();
            })));
        }
        else if(GameSetting.CHANNEL_TYPE == Define.Channel_Type.kMIStory || GameSetting.CHANNEL_TYPE == Define.Channel_Type.kVIVOStory)
        {
            GameStatsManager.getInstance().call_login();
        }
        else
        {
            new_game_client_mode();
        }
    }
}
