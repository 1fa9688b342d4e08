using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : IDisposable
{
    private readonly ServerStandIn server = new ServerStandIn();
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));

    public StartTests()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Host.Reset();
        PlayerPrefs.DeleteAll();
        server.LoadReplies(ServerStandIn.DefaultRepliesFolder);
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        Define.has_call_back = true;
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
        while (!done() && watch.Elapsed < TimeSpan.FromSeconds(20))
        {
            Host.Step(0.1f);
            System.Threading.Thread.Sleep(2);
        }
        Assert.True(done());
    }

    [Fact]
    public void FirstSceneLoadsThroughGameInfoToTheLoginScreensServerList()
    {
        Scenes.Register();
        Application.LoadLevel(Scenes.FirstScene);
        StepUntil(() => Application.loadedLevelName == "login" && GameSetting.Instance.Pid == "Z1000001");

        bool clicked = false;
        StepUntil(() => clicked || (clicked = Scenes.Act("Login_manager Guest_Login")));
        StepUntil(() => GameObject.Find("server_select_group") != null);

        Assert.Equal("部落二区", GameObject.Find("server_select_group").GetComponent<Server_select_manager>().currentText.text);
        Assert.EndsWith(":9002/default.ashx", GameSetting.GameHttpUrl);
    }
}
