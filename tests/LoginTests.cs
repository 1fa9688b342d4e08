using System;
using System.Diagnostics;
using System.IO;
using Game.Model;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoginTests : IDisposable
{
    private readonly ServerStandIn server = new ServerStandIn();
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "login-tests-" + Guid.NewGuid().ToString("N"));
    private readonly Login_manager login;

    public LoginTests()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Host.Reset();
        PlayerPrefs.DeleteAll();
        server.LoadReplies(ServerStandIn.DefaultRepliesFolder);
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        Define.has_call_back = true;

        Host.CreateSceneObject("XXX");
        Host.CreateSceneObject("UI_Root");
        GameObject select = Host.CreateSceneObject("server_select_group", typeof(Server_select_manager));
        select.GetComponent<Server_select_manager>().selected_server_obj.AddComponent<Text>();
        select.SetActive(false);
        GameSetting.Instance.serverList.Clear();
        login = Host.CreateSceneObject("Login", typeof(Login_manager)).GetComponent<Login_manager>();
        login.server_select_group = select;
    }

    public void Dispose()
    {
        server.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        Host.Reset();
        Directory.Delete(dataPath, true);
    }

    private static void StepUntil(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.Elapsed < TimeSpan.FromSeconds(10))
        {
            Host.Step(0.05f);
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(done());
    }

    private void Type(string user, string password)
    {
        login.username_input.text = user;
        login.username_input_change();
        login.password_input.text = password;
        login.password_input_change();
    }

    [Fact]
    public void LoginFetchesServersAndEnteringTheServerStoresTheRole()
    {
        server.SetReply(ActionIDDefine.LoginAccountServer,
            "{\"StateCode\":0,\"StateDescription\":\"\",\"Data\":{\"Token\":\"tk\",\"PassportId\":\"player01\",\"UserId\":\"1001\"}}");
        server.SetReply(ActionIDDefine.LoginGameServer, string.Join("\n",
            "string s1", "string 1001", "int 0", "string player01",
            "int 7", "string Tribe7", "int 1",
            "int 5", "int 6", "int 700", "int 8", "int 9", "string 3", "int 10", "int 2", "int 11", "int 12", "double 0",
            "int 1", "int 2", "int 1", "int 1",
            "int 1", "int 2", "int 3", "int 0", "int 0", "int 0", "int 0", "int 0", "int 0",
            "int 0", "int 0", "int 0", "int 0", "int 0", "int 0"));
        StepUntil(() => GameSetting.Instance.Password == "guest-pass");

        Type("player01", "secret1");
        login.input_fish_click();
        StepUntil(() => GameSetting.Instance.serverList.Count == 2);

        Assert.Equal("1001", GameSetting.Instance.UserId);
        Assert.Equal("secret1", new DESAlgorithmNew().DecodePwd(PlayerPrefs.GetString("pwd"), "j6=9=1ac"));
        Assert.Equal(new[] { 2, 1 }, GameSetting.Instance.serverList.ConvertAll(s => s.ID).ToArray());
        Assert.EndsWith(":9002/default.ashx", GameSetting.GameHttpUrl);

        login.enterGame();
        StepUntil(() => GameSetting.Instance.roleData.RoleName == "Tribe7");
        Assert.Equal(700, GameSetting.Instance.roleData.Gold);
        Assert.Equal(Model.Enum.Tribe_Age_Type.Ancient_Age, GameSetting.Instance.roleData.TribeAge);
    }

    [Fact]
    public void AShortPasswordIsRefusedWithItsTip()
    {
        Type("player01", "123");
        login.input_fish_click();
        Host.Step(0.05f);

        Text_tip tip = GameObject.Find("UI_Root").GetComponentInChildren<Text_tip>();
        Assert.Equal("账号或者密码 至少要6位", tip.info.text);
        Assert.False(login.server_select_group.activeSelf);
    }

    [Fact]
    public void AnUnansweredRequestTimesOutWithAWarning()
    {
        Host.Reset();
        WarningManager.getInstance().ok_click();
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
        Host.Step(1f);
        Assert.False(Define.has_call_back);

        Host.Step(TimeOutManager.time_out + 1f);
        Assert.True(Define.has_call_back);
        Assert.NotNull(WarningManager.getInstance().current);
    }
}
