using UnityEngine;
using Xunit;

public class StartTests : GameFixture
{
    [Fact]
    public void FirstSceneLoadsThroughGameInfoToTheLoginScreensServerList()
    {
        StartGame();
        Assert.Equal("Z1000001", GameSetting.Instance.Pid);

        bool clicked = false;
        StepUntil(() => clicked || (clicked = Scenes.Act("Login_manager Guest_Login")));
        StepUntil(() => GameObject.Find("server_select_group") != null);

        Assert.Equal("部落二区", GameObject.Find("server_select_group").GetComponent<Server_select_manager>().currentText.text);
        Assert.EndsWith(":9002/default.ashx", GameSetting.GameHttpUrl);
    }
}
