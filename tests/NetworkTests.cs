using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class NetworkTests : IDisposable
{
    private readonly ServerStandIn server = new ServerStandIn();
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "network-tests-" + Guid.NewGuid().ToString("N"));

    public NetworkTests()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Host.Reset();
        server.LoadReplies(ServerStandIn.DefaultRepliesFolder);
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
    }

    public void Dispose()
    {
        server.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        Host.Reset();
        Directory.Delete(dataPath, true);
    }

    private static ActionResult Send(int actionId, string url, ResponseContentType type)
    {
        ActionResult result = null;
        NetWriter.SetUrl(url, type, true);
        Net.Instance.Send(actionId, r => result = r, null, true);
        Assert.Null(result);
        Stopwatch watch = Stopwatch.StartNew();
        while (result == null && watch.Elapsed < TimeSpan.FromSeconds(5))
        {
            System.Threading.Thread.Sleep(5);
            Host.Step(0.02f);
        }
        return result;
    }

    [Fact]
    public void ServerListReplyGivesBothServers()
    {
        ActionResult result = Send(1001, GameSetting.GetServerListUrl, ResponseContentType.Stream);

        ActionResult[] servers = result.Get<ActionResult[]>("serverInfos");
        Assert.Equal(2, servers.Length);
        Assert.Equal(1, servers[0].Get<int>("ID"));
        Assert.Equal("203.0.113.10:9001", servers[0].Get<string>("BaseUrl"));
        Assert.Equal(2, servers[1].Get<int>("ID"));
        Assert.Equal("部落二区", servers[1].Get<string>("Name"));
        Assert.Equal(45, servers[1].Get<int>("ActiveNum"));
    }

    [Fact]
    public void PassportReplyGivesPassportAndPassword()
    {
        ActionResult result = Send(1002, GameSetting.CenterHttpUrl, ResponseContentType.Json);

        Assert.Equal("Z1000001", result.Get<string>("PassportId"));
        Assert.Equal("guest-pass", result.Get<string>("Password"));
    }

    [Fact]
    public void ErrorStatusCallsNoCallback()
    {
        server.SetReply(1001, "status 7 server busy\nint 0");
        bool called = false;
        NetWriter.SetUrl(GameSetting.GetServerListUrl);
        Net.Instance.Send(1001, r => called = true);

        // A later good reply has arrived, so the earlier one has been handled too.
        Assert.NotNull(Send(1002, GameSetting.CenterHttpUrl, ResponseContentType.Json));
        for (int i = 0; i < 10; i++)
        {
            System.Threading.Thread.Sleep(5);
            Host.Step(0.02f);
        }
        Assert.False(called);
    }
}
