/*
 * Drives the pre-game flow of the login scene by chaining asynchronous requests through
 * Net.Instance.Send, where each callback sets off the next step. On start it signs in silently
 * with stored credentials, asks for a guest passport, or goes straight to the server list for two
 * channel types. Manual login, registration, guest login and phone-bound password reset feed into
 * the server list, then game-server login, optional role naming and notices. After that come a
 * fixed sequence of data downloads before a scene loads. The shared Define.has_call_back flag is a
 * busy guard: public entry points return early while it is false, and callbacks set it back to
 * true.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Model;
using System;
using Action = System.Action;
using Model;
using Model.DataModel;




public class Login_manager : MonoBehaviour
{
    /// <summary>
    /// Mirrors the PlayerPrefs key "remember_state" (1 means true, read with a default of 1). It
    /// decides whether login_clik prefills the stored password and whether rememberObj is shown.
    /// </summary>
    private bool remember_state = true;
    public GameObject pre_login_group;
    public GameObject login_group;
    public GameObject register_group;
    public GameObject server_select_group;
    public GameObject new_tribe_group;
    public GameObject restpwd_group;
    public GameObject rememberObj;


    public InputField username_input;
    public InputField password_input;
    public InputField reg_user_input;
    public InputField reg_pass_input;
    public InputField reg_pass2_input;

    /// <summary>
    /// Holds the plain-text credentials typed into the login panel; the password is encoded only
    /// when a request is built.
    /// </summary>
    private string user_str;
    private string pass_str;

    private string reg_user;
    private string reg_pass;
    private string reg_pass2;
    private string tribe_name;


    public GameObject notice_group_obj;
    public GameObject notice_obj;


    void Start()
    {
        // Cleared on every scene start; only CreateRoleCallback sets it back to true, after a new
        // role has been named.
        Define.is_register = false;
        // These two channel types skip the passport step and show the server list at once, so no
        // stored or guest credentials are loaded here.
        if (GameSetting.CHANNEL_TYPE == Define.Channel_Type.kMIStory || GameSetting.CHANNEL_TYPE == Define.Channel_Type.kVIVOStory)
        {
            pre_login_group.SetActive(false);
            server_select_group.SetActive(true);
            LoadServersInfo();
        }
        else
        {
            getPassport();
        }
    }



    public void login_clik() 
    {
        // Any stored value other than 1 counts as off, so the box is checked on first run.
        remember_state = (PlayerPrefs.GetInt("remember_state", 1)== 1)?true:false;

        rememberObj.SetActive(remember_state);

        string t_pid= PlayerPrefs.GetString("pid");

        username_input.text = t_pid;
        user_str = t_pid;

        // The password is restored only when remembering is on and a pid was saved. The field
        // shows a fixed mask while pass_str gets the decoded stored password, so confirming
        // re-encodes the real value rather than the mask.
        if ( remember_state && !user_str.Equals(string.Empty) )
        {
            password_input.text = "******";
            string p_wd = PlayerPrefs.GetString("pwd");
            GameSetting.Instance.Pid = user_str;
            pass_str = new DESAlgorithmNew().DecodePwd(p_wd,"j6=9=1ac");
        }
        else 
        {
            password_input.text = string.Empty;
            pass_str = string.Empty;
        }

        login_group.SetActive(true);
    }




    public void register_click() 
    {
        login_group.SetActive(false);
        register_group.SetActive(true);
    }

    /// <summary>
    /// Flips the checkbox state and saves it at once as 1 or 0, so the next login_clik reads the
    /// new choice.
    /// </summary>
    public void remember_click() 
    {
        remember_state = !remember_state;

        rememberObj.SetActive(remember_state);

        int value = remember_state ? 1 : 0;

        PlayerPrefs.SetInt("remember_state", value);
    }





    public void input_fish_click()
    {


        // Both values must have at least 6 characters: a 6-character name with a 5-character
        // password fails and only shows a tip. It relies on login_clik or the input-change
        // handlers having set both strings.
        if (user_str.Length >= 6 && pass_str.Length>= 6)
        {
            // Returns silently while an earlier request has not reported back through its
            // callback.
            if (!Define.has_call_back)
            {
                return;
            }

            GameSetting.Instance.Pid = user_str;
            // The typed plain-text password is stored in GameSetting encoded with the fixed key
            // string, the same form that LoginCallback later saves to PlayerPrefs.
            GameSetting.Instance.Password = new DESAlgorithmNew().EncodePwd(pass_str, "j6=9=1ac");


            NetWriter.SetUrl(GameSetting.CenterHttpUrl, ResponseContentType.Json);
            Net.Instance.Send(ProtocalDefine.Login, LoginCallback);
            TimeOutManager.getInstance().start_timer();
        }
        else
        {
            string tip_str = "账号或者密码 至少要6位";
            tip(tip_str);
        }

    }
    /// <summary>
    /// Saves the pid and the encoded password so getPassport can sign in silently next time. It
    /// then hides the login panels and requests the server list.
    /// </summary>
    void LoginCallback(ActionResult actionResult)
    {
        string tip_str = "登陆成功";
        PlayerPrefs.SetString("pid", GameSetting.Instance.Pid);
        PlayerPrefs.SetString("pwd", GameSetting.Instance.Password);
        tip(tip_str);
        login_group.SetActive(false);
        pre_login_group.SetActive(false);
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        LoadServersInfo();
    }

    void LoadServersInfo()
    {
        // Uses the server-list URL without a JSON response type, unlike the center-server calls.
        NetWriter.SetUrl(GameSetting.GetServerListUrl);
        Net.Instance.Send(ProtocalDefine.GetServerList,LoadServerCallback);
        // Marks a request as pending; LoadServerCallback clears this when the list arrives.
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
        Common.log("请求分服");
    }
    public void username_input_change()
    {
        user_str = username_input.text;
    }
    public void password_input_change()
    {
        pass_str = password_input.text;
    }
    public void reg_user_input_change()
    {
        reg_user = reg_user_input.text;
    }
    public void reg_pass_input_change()
    {
        reg_pass = reg_pass_input.text;
    }
    public void reg_pass2_input_change()
    {
        reg_pass2 = reg_pass2_input.text;
    }

    // "忘记密码
    public void rest_passwrod() 
    {
        apply_check_phonenub_bind();
    }

    /// <summary>
    /// Asks the center server whether the current pid has a bound phone; only a positive answer
    /// opens the reset panel handled by Resetpwd.
    /// </summary>
    void apply_check_phonenub_bind() 
    {
        if (!Define.has_call_back)
        {
            return;
        }

        NetWriter.SetUrl(GameSetting.CenterHttpUrl, ResponseContentType.Json);

        ActionParam param = new ActionParam();
        param["Handler"] = "CheckPhoneBind";
        param["PassportId"] = GameSetting.Instance.Pid;

        // The session ID is cleared just around this Send and restored right after, so the saved
        // value is back in place for every later request.
        string tempSessionID = NetWriter.SessionID;
        NetWriter.setSessionID(string.Empty);

        Net.Instance.Send(ProtocalDefine.CheckBindPhone, CheckPhoneBindCallClick, param);

        NetWriter.setSessionID(tempSessionID);

        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    void CheckPhoneBindCallClick(ActionResult actionResult)
    {
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        string mSG = actionResult["MSG"].ToString();
        // MSG must be numeric text because int.Parse throws otherwise. 1 opens the reset panel,
        // and any other number shows a tip instead.
        int state = int.Parse(mSG);
        if (state == 1)
        {
            restpwd_group.SetActive(true);
        }
        else
        {
            tip("该账户没有绑定手机号码，请联系客服"); 
        }
    }


    //注册确定
    public void RegisterSureClick()
    {
        // Checks run in a fixed order and stop at the first failure: characters allowed by
        // SB_Fliter, name length, both password lengths, then equality.
        if (!SB_Fliter.CheckStrMatch(reg_user))
        {
            tip("用户名不能包含特殊字符");
            return;
        }

        if (reg_user.Length < 6 ) 
        {
            tip("账号至少要6位");
            return;
        }
        if (reg_pass.Length < 6 || reg_pass2.Length< 6)
        {
            tip("密码至少要6位");
            return;
        }
        // For example "abcdef" and "abcdeg" pass the length checks but fail here.
        if (reg_pass != reg_pass2)
        {
            tip("两次输入的密码不一样");
            return;
        }

        // The busy guard comes after validation, so tips still appear while a request is pending.
        if (!Define.has_call_back)
        {
            return;
        }

        NetWriter.SetUrl(GameSetting.CenterHttpUrl, ResponseContentType.Json);

        // Pid and the encoded password are set before sending; RegistCallback saves exactly these
        // values to PlayerPrefs.
        GameSetting.Instance.Pid = reg_user;
        GameSetting.Instance.Password = new DESAlgorithmNew().EncodePwd(reg_pass, "j6=9=1ac");
        Net.Instance.Send(ProtocalDefine.Regist, RegistCallback);
        TimeOutManager.getInstance().start_timer();
    }



    public void close_logingrop() 
    {
        login_group.SetActive(false);
    }

    public void close_reggrop() 
    {
        login_group.SetActive(true);
        register_group.SetActive(false);
    }

    public void change_count_click() 
    {
    }



    public void Guest_Login()
    {
        if (!Define.has_call_back)
        {
            return;
        }

        Define.has_call_back = false;

        // Saves whatever Pid and Password GameSetting holds at this point, normally the guest
        // passport stored by GuestCallback, before the login is sent.
        PlayerPrefs.SetString("pid", GameSetting.Instance.Pid);
        PlayerPrefs.SetString("pwd", GameSetting.Instance.Password);

        NetWriter.SetUrl(GameSetting.CenterHttpUrl, ResponseContentType.Json);
        Net.Instance.Send(ProtocalDefine.Login, GuestLoginCallback);

        TimeOutManager.getInstance().start_timer();
    }

    /// <summary>
    /// Removes the saved credentials, so the next getPassport finds no pid and asks for a new guest
    /// passport.
    /// </summary>
    public void Login_Out()
    {
        if (!Define.has_call_back)
        {
            return;
        }

        PlayerPrefs.DeleteKey("pid");
        PlayerPrefs.DeleteKey("pwd");

        server_select_group.SetActive(false);
    }

    public void Back_To_PreLogin()
    {
        if (!Define.has_call_back)
        {
            return;
        }

        login_group.SetActive(false);
        register_group.SetActive(false);
    }












    /// <summary>
    /// Same login request as input_fish_click, but the credentials come as arguments and skip the
    /// length check; it also reports the sign-in to GameStatsManager.
    /// </summary>
    public void LoginOnClick(string id_str, string pw_str)
    {
        if (!Define.has_call_back)
        {
            return;
        }

        GameSetting.Instance.Pid = id_str;
        GameSetting.Instance.Password = new DESAlgorithmNew().EncodePwd(pw_str, "j6=9=1ac");
        NetWriter.SetUrl(GameSetting.CenterHttpUrl, ResponseContentType.Json);
        Net.Instance.Send(ProtocalDefine.Login, LoginCallback);
        TimeOutManager.getInstance().start_timer();
        GameStatsManager.getInstance().ProfileSignIn(id_str, "test");
    }
    /// <summary>
    /// Registration with given credentials; unlike RegisterSureClick it does no character, length
    /// or match checks.
    /// </summary>
    public void RegisterOnClick(string id_str, string pw_str)
    {
        if (!Define.has_call_back)
        {
            return;
        }

        NetWriter.SetUrl(GameSetting.CenterHttpUrl, ResponseContentType.Json);
        GameSetting.Instance.Pid = id_str;
        GameSetting.Instance.Password = new DESAlgorithmNew().EncodePwd(pw_str, "j6=9=1ac");


        Net.Instance.Send(ProtocalDefine.Regist, RegistCallback);
        TimeOutManager.getInstance().start_timer();
    }

    /// <summary>
    /// Chooses the startup path: a silent login only when both the stored pid and pwd are
    /// non-empty, otherwise a request for a guest passport.
    /// </summary>
    void getPassport()
    {
        string pid_str = PlayerPrefs.GetString("pid", string.Empty);
        string pwd_str = PlayerPrefs.GetString("pwd", string.Empty);
        Common.log("获取密码" + pid_str);
        if (!pid_str.Equals(string.Empty) && !pwd_str.Equals(string.Empty))
        {
            GameSetting.Instance.Pid = pid_str;
            // The stored pwd is already encoded, so it goes into GameSetting as is, without
            // EncodePwd.
            GameSetting.Instance.Password = pwd_str;
            NetWriter.SetUrl(GameSetting.CenterHttpUrl, ResponseContentType.Json);
            Net.Instance.Send(ProtocalDefine.Login, LoginCallBack2);
        }
        else
        {
            Debug.Log("获取游客账号");
            NetWriter.SetUrl(GameSetting.CenterHttpUrl, ResponseContentType.Json);
            Net.Instance.Send(ProtocalDefine.GetPassport, GuestCallback);
        }

        // Started for either request; LoginCallBack2 or GuestCallback stops it.
        TimeOutManager.getInstance().start_timer();
    }

    /// <summary>
    /// Stores the guest pid and password in GameSetting only; Guest_Login later saves and sends
    /// them.
    /// </summary>
    void GuestCallback(ActionResult actionResult)
    {
        string pid_str = actionResult["PassportId"].ToString();
        string pwd_str = actionResult["Password"].ToString();
        Common.log("游客获取密码" + pid_str);
        GameSetting.Instance.Pid = pid_str;
        GameSetting.Instance.Password = pwd_str;

        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }
    /// <summary>
    /// After the silent startup login it only releases the busy flag and stops the timer, so the
    /// panels stay as they are.
    /// </summary>
    public void LoginCallBack2(ActionResult r)
    {
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }
    void GuestLoginCallback(ActionResult actionResult)
    {
        Define.has_call_back = true;
        string tip_str = "游客登陆成功";
        LoadServersInfo();
        tip(tip_str);
        TimeOutManager.getInstance().stop_timer();

    }
    /// <summary>
    /// Reads the passport with typed Get calls and skips them when the result is null; it always
    /// releases the busy flag and stops the timer.
    /// </summary>
    void PassportCallback(ActionResult actionResult)
    {
        Define.has_call_back = true;
        if (actionResult != null)
        {
            GameSetting.Instance.Pid = actionResult.Get<string>("PassportId");
            GameSetting.Instance.Password = actionResult.Get<string>("Password");

            Debug.Log("pid:" + GameSetting.Instance.Pid);
        }
        TimeOutManager.getInstance().stop_timer();
    }

    /// <summary>
    /// Like LoginCallback, it saves the new credentials and moves on to the server list.
    /// </summary>
    void RegistCallback(ActionResult actionResult)
    {
        Define.has_call_back = true;
        string tip_str = "注册成功";
        tip(tip_str);
        PlayerPrefs.SetString("pid", GameSetting.Instance.Pid);
        PlayerPrefs.SetString("pwd", GameSetting.Instance.Password);
        LoadServersInfo();
        TimeOutManager.getInstance().stop_timer();
    }


    void LoadServerCallback(ActionResult actionResult)
    {
        Define.has_call_back = true;

        ActionResult[] servers = actionResult.Get<ActionResult[]>("serverInfos");
        // The list is cleared and rebuilt from "serverInfos" each time, so a repeated request does
        // not append duplicates.
        GameSetting.Instance.serverList.Clear();
        for (int i = 0; i < servers.Length; i++)
        {

            ServerInfo server = new ServerInfo();
            server.ID = servers[i].Get<int>("ID");
            server.ServerName = servers[i].Get<string>("Name");
            server.Status = servers[i].Get<string>("Status");
            server.ServerUrl = servers[i].Get<string>("BaseUrl");
            server.Weight = servers[i].Get<int>("Weight");

            server.TargetServer = servers[i].Get<int>("TargetServer");
            server.ActiveNum = servers[i].Get<int>("ActiveNum");

            GameSetting.Instance.serverList.Add(server);
        }
        Common.log("分服回调");

        // Sorted with ServerInfo's own comparison before Server_select_manager.init reads it, so
        // filling and sorting must come before initServerList.
        GameSetting.Instance.serverList.Sort();
        initServerList();

        register_group.SetActive(false);
        pre_login_group.SetActive(false);
        server_select_group.SetActive(true);
        TimeOutManager.getInstance().stop_timer();

    }


    void initServerList()
    {
        Server_select_manager sserv_manager = server_select_group.GetComponent<Server_select_manager>();
        sserv_manager.init();
    }

    /// <summary>
    /// Logs into the chosen game server at GameHttpUrl; the rest of the startup chain depends on
    /// this callback.
    /// </summary>
    public void enterGame()
    {
        if (!Define.has_call_back)
        {
            return;
        }

        Define.has_call_back = false;
        NetWriter.SetUrl(GameSetting.GameHttpUrl);
        Net.Instance.Send(ProtocalDefine.LoginServer, LoginGameServerCallback);
        TimeOutManager.getInstance().start_timer();
    }


    void LoginGameServerCallback(ActionResult actionResult)
    {
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();

        string tip_str = "已登陆服务器";
        // The credentials are saved again here, so a guest who enters a server also keeps the
        // guest pid and password for a silent login next time.
        PlayerPrefs.SetString("pid", GameSetting.Instance.Pid);
        PlayerPrefs.SetString("pwd", GameSetting.Instance.Password);
        tip(tip_str);

        // A null result or any GuideID other than 1005 goes straight to the notices; 1005 opens
        // the name panel instead.
        if (actionResult != null && actionResult.Get<int>("GuideID") == 1005)
        {
            server_select_group.SetActive(false);
            new_tribe_group.SetActive(true);
            Name_input_controller controller = new_tribe_group.GetComponent<Name_input_controller>();
            // Removing before adding keeps exactly one subscription even if this callback runs
            // several times.
            controller.callback -= Accept_New_Tribe_Name;
            controller.callback += Accept_New_Tribe_Name;
        }
        else 
        {
            apply_notice();
        }
    }


    /// <summary>
    /// Sends the chosen name as "roleName"; CreateRoleCallback then continues with the notices.
    /// </summary>
    public void Accept_New_Tribe_Name(string name_str)
    {
        if (!Define.has_call_back)
        {
            return;
        }

        Define.has_call_back = false;

        ActionParam param = new ActionParam();
        param["roleName"] = name_str;

        NetWriter.SetUrl(GameSetting.GameHttpUrl);
        Net.Instance.Send(ProtocalDefine.CreateUser, CreateRoleCallback, param);
        TimeOutManager.getInstance().start_timer();
    }
    void CreateRoleCallback(ActionResult actionResult)
    {
        Define.has_call_back = true;
        string tip_str = "角色创建成功";
        Define.is_register = true;
        tip(tip_str);
        apply_notice();

        new_tribe_group.SetActive(true);
    }


    /// <summary>
    /// Sets the busy flag and starts the timer that the rest of the chain works under.
    /// </summary>
    void apply_notice() 
    {
        Define.has_call_back = false;

        NetWriter.SetUrl(GameSetting.GameHttpUrl);
        Net.Instance.Send(ProtocalDefine.GetNotice, notice_callback);
        TimeOutManager.getInstance().start_timer();
    }

    void notice_callback(ActionResult actionResult) 
    {
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        // Decides from Game_Data.game_notice, not from the response. With notices it waits for the
        // player to close them; otherwise it goes straight on to apply_sundry.
        if (Game_Data.game_notice.Count > 0)
        {
            show_notice();
        }
        else
        {
            apply_sundry();
        }
    }

    void apply_sundry() 
    {
        Define.has_call_back = false;

        NetWriter.SetUrl(GameSetting.GameHttpUrl);
        Net.Instance.Send(ProtocalDefine.GetSomeNums, sundry_callback);
        TimeOutManager.getInstance().start_timer();
    }

    /// <summary>
    /// Takes counters and timers from the response. Every field must be present and parseable,
    /// since int.Parse, bool.Parse and double.Parse throw otherwise.
    /// </summary>
    void sundry_callback(ActionResult actionResult)
    {
        Game_Data.tribe.remain_faith = int.Parse(actionResult["REMAIN"].ToString());
        Red_Dot.has_sign_in = bool.Parse(actionResult["HASSIGNIN"].ToString());
        Red_Dot.has_new_mail = bool.Parse(actionResult["HASNEWMAIL"].ToString());
        Red_Dot.has_new_friend = bool.Parse(actionResult["HASNEWFRIEND"].ToString());
        // MAINTAINTIMER is in minutes: 15 gives a maintenance time 15 minutes from now.
        int time = int.Parse(actionResult["MAINTAINTIMER"].ToString());
        Red_Dot.maintain_time = DateTime.Now.AddMinutes(time);
        // The two remaining times are in seconds and cut to whole seconds: "90.7" becomes 90, so
        // the refresh time is now plus 90 seconds.
        time = (int)(double.Parse(actionResult["AREANREMAIN"].ToString()));
        Game_Data.RequestFreePVPFreashTime = DateTime.Now.AddSeconds(time);
        time = (int)(double.Parse(actionResult["MARKETREMAIN"].ToString()));
        Game_Data.FreashSundryShopTime = DateTime.Now.AddSeconds(time);
        Get_Game_Data();
    }

    /// <summary>
    /// Converts the role data into the local models, then starts a strictly ordered chain: totems,
    /// resources, items, creel, lands, river god task, friends, daily task, forever task, then
    /// scene load. Each callback sends the next request.
    /// </summary>
    void Get_Game_Data()
    {
        Data_Model_Convert.Convert_RoleData_To_tribe_data();

        Data_Model_Convert.Convert_RoleData_To_gods();
        Data_Model_Convert.Convert_RoleData_To_heroes();
        Data_Model_Convert.Convert_RoleData_To_risk();

        NetWriter.SetUrl(GameSetting.GameHttpUrl);
        Net.Instance.Send(ProtocalDefine.GetTotemDatas, GetTotemDatasCallback);
    }

    void GetTotemDatasCallback(ActionResult actionResult)
    {

        Data_Model_Convert.Convert_RoleData_To_totems();

        // Stops the timer started by apply_sundry while the chain keeps going; the busy flag stays
        // false until GetForeverTaskInfoCallback or check_callback.
        TimeOutManager.getInstance().stop_timer();

        NetWriter.SetUrl(GameSetting.GameHttpUrl);
        Net.Instance.Send(ProtocalDefine.GetResourcesBag, GetResourcesBagCallback);
    }

    void GetResourcesBagCallback(ActionResult actionResult)
    {
        Data_Model_Convert.Convert_RoleData_To_materials();
        apply_items();
    }

    void apply_items()
    {
        NetWriter.SetUrl(GameSetting.GameHttpUrl);
        Net.Instance.Send(ProtocalDefine.GetItemBag, GetItemBagCallback);
    }

    void GetItemBagCallback(ActionResult actionResult)
    {
        Data_Model_Convert.Convert_RoleData_To_items();
        apply_creel();
    }

    void apply_creel()
    {
        NetWriter.SetUrl(GameSetting.GameHttpUrl);
        Net.Instance.Send(ProtocalDefine.GetCreel, GetFishBagCallback);
    }

    void GetFishBagCallback(ActionResult actionResult)
    {
        Data_Model_Convert.Convert_RoleData_To_creel();

        apply_field_msg();
    }

    void apply_field_msg()
    {
        NetWriter.SetUrl(GameSetting.GameHttpUrl);
        Net.Instance.Send(ProtocalDefine.GetLands, GetLandDatasCallback);
    }

    //field info
    void GetLandDatasCallback(ActionResult actionResult)
    {
        TimeOutManager.getInstance().stop_timer();
        // Six default fields are always created first, then filled in order from LandsData. With 4
        // entries, fields 0 to 3 get land data, 4 and 5 keep their defaults, and FiedUnlockCount
        // becomes 4.
        Game_Data.fields.Clear();

        for (int i = 0; i < 6; i++)
        {
            Field s_fi = new Field();



            Game_Data.fields.Add(s_fi);
        }
        int index = 0;
        foreach (int k in GameSetting.Instance.LandsData.Keys)
        {
            LandData vo = GameSetting.Instance.LandsData[k];
            Field f = Game_Data.fields[index];
            f.seed_id = vo.SeedId;
            // The harvest time is set for every field, even empty ones, as now plus the server's
            // remaining NeedTime.
            f.harvest_time = DateTime.Now + vo.NeedTime;
            // Seed 0 means an empty plot, which is ready for sowing.
            if (vo.SeedId == 0)
            {
                f.state = Define.Field_state.kSeed;
            }
            else
            {
                // grow_time is taken as hours: a plant with grow_time 2 gets a TimeSpan of 2
                // hours. A remaining time of zero or less marks it harvestable, any positive time
                // offers a speed-up.
                int totle_time = Base_Data.plant[vo.SeedId].grow_time;

                f.need_growing_time = new TimeSpan(totle_time, 0, 0);
                if (vo.NeedTime <= TimeSpan.Zero)
                {
                    Game_Data.fields[index].state = Define.Field_state.kHarvest;
                }
                else
                {
                    Game_Data.fields[index].state = Define.Field_state.kSpeedUp;
                }
            }

            index++;
        }

        // The number of land entries becomes the unlocked field count.
        Game_Data.FiedUnlockCount = index;

        apply_rivergod_info();
    }



    void apply_rivergod_info()
    {
        NetWriter.SetUrl(GameSetting.GameHttpUrl);
        Net.Instance.Send(ProtocalDefine.GetRiverGodTask, GetRiverGodTaskCallback);
    }

    void GetRiverGodTaskCallback(ActionResult actionResult)
    {
        apply_friends();
    }

    void apply_friends()
    {
        ActionParam param = new ActionParam();

        int PageIndex = 1;
        // Asks for one page sized to the friend limit, so page 1 is meant to hold the whole list.
        int PageSize = Define.Max_Friends_Count;

        param["PageIndex"] = PageIndex;
        param["PageSize"] = PageSize;


        NetWriter.SetUrl(GameSetting.GameHttpUrl);
        Net.Instance.Send(ProtocalDefine.GetFriendsList, GetFriendsCallback, param);
    }


    void GetFriendsCallback(ActionResult actionResult)
    {
        Common.log("GetFriendsCallback");
        apply_daily_task_info();
    }



    // 请求每日任务奖励情况
    void apply_daily_task_info()
    {
        NetWriter.SetUrl(GameSetting.GameHttpUrl);
        Net.Instance.Send(ProtocalDefine.GetDailyTaskRewardInfo, GetDailyTaskRewardInfoCallback);
    }

    // 每日任务奖励情况
    void GetDailyTaskRewardInfoCallback(ActionResult actionResult)
    {
        apply_forever_task_info();
    }

    // 请求永久任务信息
    void apply_forever_task_info()
    {
        NetWriter.SetUrl(GameSetting.GameHttpUrl);
        Net.Instance.Send(ProtocalDefine.GetForeverTaskInfo, GetForeverTaskInfoCallback);
    }

    // 永久任务
    void GetForeverTaskInfoCallback(ActionResult actionResult)
    {
        Common.log("GetForeverTaskInfoCallback:");

        // The scene load is requested before the repurchase check, so that check and its callback
        // run as part of the same call.
        load_main_level();

        // The key joins the user ID and the stored server_id (default 1) as text: user 1234 on
        // server 2 gives "12342".
        string key = NetWriter.UserID.ToString() + PlayerPrefs.GetInt("server_id", 1).ToString();

        if (PlayerPrefs.HasKey(key))
        {
            try_repurchase(key);
        }
        else 
        {
            // Without a pending entry the chain ends here, releasing the busy flag and the timer.
            Define.has_call_back = true;
            TimeOutManager.getInstance().stop_timer(); 
        }
    }


    void try_repurchase(string label)
    {
        string info = PlayerPrefs.GetString(label,string.Empty);
        // The entry is deleted before the check is sent, so it is not sent again on the next
        // startup.
        PlayerPrefs.DeleteKey(label);
        Common.apply_server_check(info,check_callback);
    }

    void check_callback(ActionResult result)
    {
        // Adds the DIAMOND amount from the server check to the tribe, then ends the chain like the
        // branch with no entry.
        int reward_diamond = int.Parse(result["DIAMOND"].ToString());
        Game_Data.tribe.diamond += reward_diamond;

        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }



    /// <summary>
    /// Creates a new TextTip prefab for each message and passes 2f as the second argument of init.
    /// </summary>
    public void tip(string info)
    {
        GameObject game_object = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/UI/Tips/TextTip") as GameObject;
        Text_tip tip = game_object.GetComponent<Text_tip>();
        string tip_info = info;
        tip.init(tip_info,2f);
    }


    void load_main_level() 
    {
        // The tutorial state picks the scene: "main" when StartBattleTutoral reports true,
        // otherwise "op".
        if (TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.StartBattleTutoral))
        {
            Application.LoadLevel("main");
        }
        else 
        {
            Application.LoadLevel("op");
        }
      
    }



    private void show_notice() 
    {
        server_select_group.SetActive(false);
        notice_group_obj.SetActive(true);
    }

    /// <summary>
    /// Closing takes two steps: an open notice_obj is closed first. Only when it is already hidden
    /// does the whole group close and the chain resume with apply_sundry.
    /// </summary>
    public void close_notice() 
    {
        if (notice_obj.activeSelf)
        {
            notice_obj.SetActive(false);
        }
        else 
        {
            notice_group_obj.SetActive(false);
            notice_obj.SetActive(false);
            apply_sundry(); 
        }
    }
}
