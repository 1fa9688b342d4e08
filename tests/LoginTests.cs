/*
 * Drives the login flow through the loaded scene against a scripted server. Each test queues
 * replies per action id, calls the same handlers the UI buttons call, and then steps frames with
 * StepUntil until the expected state appears. The flows are account login fetching the server
 * list, entering a server to load the role, resetting a forgotten password with a phone code, a
 * local password-length check and the request timeout. The last test skips the network: it hands a
 * built RoleData to Data_Model_Convert to check how one-based slot indexes land in zero-based game
 * arrays.
 */
using System.Collections.Generic;
using Game.Model;
using GameServer.Script.Model.DataModel;
using Model.DataModel;
using UnityEngine;
using Xunit;

public class LoginTests : GameFixture
{
    // The login screen as the program reaches it, with the user and password typed in.
    private static Login_manager Login(string user, string password)
    {
        StartGame();
        // Setting an input's text does not run the manager's change handler here, so each one is
        // called by hand to copy the typed value in.
        Login_manager login = GameObject.Find("Login_manager").GetComponent<Login_manager>();
        login.username_input.text = user;
        login.username_input_change();
        login.password_input.text = password;
        login.password_input_change();
        return login;
    }

    [Fact]
    public void LoginFetchesServersAndEnteringTheServerStoresTheRole()
    {
        server.SetReply(ActionIDDefine.LoginAccountServer,
            "{\"StateCode\":0,\"StateDescription\":\"\",\"Data\":{\"Token\":\"tk\",\"PassportId\":\"player01\",\"UserId\":\"1001\"}}");
        // The game-server reply is a newline list of typed values read in sequence. The role name
        // is the sixth value and Gold the tenth (700), so adding or dropping a line shifts every
        // field after it.
        server.SetReply(ActionIDDefine.LoginGameServer, string.Join("\n",
            "string s1", "string 1001", "int 0", "string player01",
            "int 7", "string Tribe7", "int 1",
            "int 5", "int 6", "int 700", "int 8", "int 9", "string 3", "int 10", "int 2", "int 11", "int 12", "double 0",
            "int 1", "int 2", "int 1", "int 1",
            "int 1", "int 2", "int 3", "int 0", "int 0", "int 0", "int 0", "int 0", "int 0",
            "int 0", "int 0", "int 0", "int 0", "int 0", "int 0"));
        Login_manager login = Login("player01", "secret1");
        // Typing alone leaves GameSetting.Password at its earlier value; the typed password
        // reaches PlayerPrefs only after the login click below.
        Assert.Equal("guest-pass", GameSetting.Instance.Password);

        login.input_fish_click();
        // The server list arrives over later frames, so frames are stepped until both entries
        // exist.
        StepUntil(() => GameSetting.Instance.serverList.Count == 2);

        Assert.Equal("1001", GameSetting.Instance.UserId);
        // PlayerPrefs holds the password encrypted with DESAlgorithmNew, so it is decoded with the
        // same key before comparing.
        Assert.Equal("secret1", new DESAlgorithmNew().DecodePwd(PlayerPrefs.GetString("pwd"), "j6=9=1ac"));
        // Servers come out as 2 then 1, and the game URL then ends in port 9002.
        Assert.Equal(new[] { 2, 1 }, GameSetting.Instance.serverList.ConvertAll(s => s.ID).ToArray());
        Assert.EndsWith(":9002/default.ashx", GameSetting.GameHttpUrl);

        login.enterGame();
        StepUntil(() => GameSetting.Instance.roleData.RoleName == "Tribe7");
        Assert.Equal(700, GameSetting.Instance.roleData.Gold);
        Assert.Equal(Model.Enum.Tribe_Age_Type.Ancient_Age, GameSetting.Instance.roleData.TribeAge);
    }

    [Fact]
    public void AForgottenPasswordIsResetByTheCodeSentToTheBoundPhone()
    {
        server.SetReply(ActionIDDefine.CheckPhoneBind, "{\"StateCode\":0,\"StateDescription\":\"\",\"Data\":{\"IsBind\":1}}");
        Login_manager login = Login("player01", "secret1");
        login.rest_passwrod();
        StepUntil(() => login.restpwd_group.activeSelf);
        Resetpwd reset = login.restpwd_group.GetComponent<Resetpwd>();
        reset.phonenum_input.text = "13800138000";
        reset.phone_input_change();
        reset.get_checkcode();
        // has_call_back turns true once the code request is answered, which gates typing the code.
        StepUntil(() => Define.has_call_back);
        reset.checkcode_input.text = "123456";
        reset.checkcode_input_change();
        reset.pwd_input.text = reset.pwd2_input.text = "newpass1";
        reset.pwd_input_change();
        reset.pwd2_input_change();

        reset.sure_click();
        StepUntil(() => !login.restpwd_group.activeSelf);
        // Closing the reset group stores the new password encrypted in the same PlayerPrefs key
        // that login uses.
        Assert.Equal("newpass1", new DESAlgorithmNew().DecodePwd(PlayerPrefs.GetString("pwd"), "j6=9=1ac"));
    }

    [Fact]
    public void AShortPasswordIsRefusedWithItsTip()
    {
        Login_manager login = Login("player01", "123");
        login.input_fish_click();
        // The length check sends nothing, so one frame is enough for the tip, and the server
        // selection group stays hidden.
        Step(1);

        Text_tip tip = GameObject.Find("UI_Root").GetComponentInChildren<Text_tip>();
        Assert.Equal("账号或者密码 至少要6位", tip.info.text);
        Assert.False(login.server_select_group.activeSelf);
    }

    [Fact]
    public void AnUnansweredRequestTimesOutWithAWarning()
    {
        // The flag is cleared by hand so the timer has something to flip. After one second it is
        // still false; only after time_out plus a second does the timer set it and raise a
        // warning.
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
        Host.Step(1f);
        Assert.False(Define.has_call_back);

        Host.Step(TimeOutManager.time_out + 1f);
        Assert.True(Define.has_call_back);
        Assert.NotNull(WarningManager.getInstance().current);
    }

    [Fact]
    public void RoleDataFillsGodSlotsHeroesAndFormationFromOneBasedSlots()
    {
        Base_Data.base_data.init();
        // Base tables fill over several frames, so the test waits until the diamond shop table has
        // entries before converting.
        StepUntil(() => Base_Data.diamondshopData.Count > 0);
        RoleData role = new RoleData();
        role.godDatas = new List<GodData> { new GodData { GodId = 30, GodType = 3, Level = 2 } };
        role.godEquipmentDatas = new List<GodEquipment> { new GodEquipment { Index = 2, GodId = 3 } };
        HeroData hero = new HeroData { HeroId = 5, HeroType = 1, Level = 3 };
        hero.HeroSkillDatas.Add(new HeroSkillData { SkillIndex = 1, Level = 2 });
        hero.HeroTotemDatas.Add(new HeroTotemData { ToteIndex = 2, TotemType = 1 });
        role.heroDatadDictionary = new Dictionary<int, HeroData> { { 5, hero } };
        role.PVEArmyHeroDatas = new Dictionary<int, ArmyHeroData> { { 2, new ArmyHeroData { ArmyHeroId = 2, HeroId = 5 } }, { 1, new ArmyHeroData { ArmyHeroId = 1 } } };
        role.PVPArmyHeroDatas = new Dictionary<int, ArmyHeroData>();
        GameSetting.Instance.roleData = role;

        // The asserts show each one-based index landing one slot lower. God Index 2 puts GodType 3
        // at current_gods[1], SkillIndex 1 fills skill_level[0], and ToteIndex 2 fills
        // totem_list[1].
        Data_Model_Convert.Convert_RoleData_To_gods();
        Data_Model_Convert.Convert_RoleData_To_heroes();

        Assert.Equal(new[] { 0, 3, 0 }, Game_Data.current_gods.ToArray());
        Assert.Equal(10f, Game_Data.god_buffs[1]);
        // Of the two PVE army slots only hero 5 is listed: slot 1 has HeroId 0 and adds nothing,
        // and hero 5 is flagged for battle.
        Assert.Equal(new[] { 5 }, Game_Data.the_army_hero_index.ToArray());
        Hero converted = Game_Data.heroes[5];
        Assert.True(converted.is_for_battle);
        Assert.Equal(new[] { 2, 0, 0 }, converted.skill_level.ToArray());
        Assert.Equal(1, converted.totem_list[1].type);
        Assert.Equal(10, converted.totem_buffs[1]);
    }
}
