using UnityEngine;
using Xunit;

public class ConsoleModeTests : GameFixture
{
    private static Root_Page NewGameScreen()
    {
        StepUntil(() => Application.loadedLevelName == "new_game");
        return GameObject.Find("UI_Root").GetComponent<Root_Page>();
    }

    private void Village()
    {
        StepUntil(() => Application.loadedLevelName == "main");
        Step(100);
        ui = Define.UI_Root_mngr;
    }

    [Fact]
    public void ANewConsoleGameIsPlayedSavedOnQuittingAndLoadedAgain()
    {
        // The new_game scene's buttons, pressed once its loading is done: the game info (10010)
        // gets no answer, so the scene stays.
        server.SetReply(10010, null);
        Scenes.Register();
        Application.LoadLevel(Scenes.FirstScene);
        StepUntil(() => Application.loadedLevelName == "new_game" && !Define.has_call_back);
        Assert.True(PlayerInput.Act("UI_Root new_game_console_mode")); // a tap while the page asks the game info
        Village();
        Assert.Equal("Lv.1", ui.get_current_menu_manager<Op_menu_manager>().tribLv.text);
        Assert.Equal(4, Game_Data.heroes.Count);
        Assert.Single(FightManager.GetInstance().mineGroup.fightUnits); // the army's hero in the village's battle
        Assert.True(TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.StartBattleTutoral)); // no server to report steps to
        Step(500); // no request stays pending (the offline reward's times out), so taps are taken
        Assert.True(Define.has_call_back);
        Game_Data.tribe.gold -= 1000;

        Application.Quit();
        Application.LoadLevel("new_game");
        Root_Page page = NewGameScreen();
        Game_Data.tribe = new Tribe();
        Game_Data.heroes.Clear();
        Game_Data.sorted_hero_index.Clear();
        Game_Data.tutor_data.Clear();
        page.load_game_data();
        Village();
        Assert.Equal(89000, Game_Data.tribe.gold);
        Assert.Equal(1, Game_Data.tribe.level);
        Assert.Equal(4, Game_Data.heroes.Count);
        Assert.Equal(4, Game_Data.sorted_hero_index.Count); // the village's walkers pick from it
        Assert.True(TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.StartBattleTutoral));
    }
}
