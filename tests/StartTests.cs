using UnityEngine;
using Xunit;

public class StartTests : GameFixture
{
    [Fact]
    public void FirstSceneLoadsThroughGameInfoToTheLoginScreensServerList()
    {
        StartGame();
        Assert.Equal("Z1000001", GameSetting.Instance.Pid);

        // What a person types: a click, then a tap on the second row of the server list.
        foreach (string line in new[] { "Login_manager Guest_Login", "server_select_group open_server_list", "severNameText#1" })
        {
            bool done = false;
            StepUntil(() => done || (done = PlayerInput.Act(line)));
        }

        Assert.Equal("部落一区", GameObject.Find("server_select_group").GetComponent<Server_select_manager>().currentText.text);
        Assert.EndsWith(":9001/default.ashx", GameSetting.GameHttpUrl);
    }
}
