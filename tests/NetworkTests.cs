/*
 * Checks the network layer against canned replies. Send points the writer at a URL and content
 * type, issues an action, then steps frames until its callback delivers a result, which each test
 * reads by key. The error-status test depends on replies being handled in order, so a later good
 * reply shows the failed one has already been processed.
 */
using Xunit;

public class NetworkTests : GameFixture
{
    private static ActionResult Send(int actionId, string url, ResponseContentType type)
    {
        ActionResult result = null;
        NetWriter.SetUrl(url, type, true);
        Net.Instance.Send(actionId, r => result = r, null, true);
        // The callback has not run inside Send itself, so the result can only arrive on a later
        // frame, which StepUntil waits for.
        Assert.Null(result);
        StepUntil(() => result != null);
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
        // Extra frames give a late callback for the busy reply a chance to fire before the test
        // asserts it stayed uncalled.
        Step(10);
        Assert.False(called);
    }
}
