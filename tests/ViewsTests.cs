/*
 * Checks what menus show in a signed-in village. Village starts the game, points at the game
 * server, sets tutorial progress, unlocks menus and opens the village. Each test then drives one
 * menu through its manager methods or clicks and asserts which texts, sprites and objects are
 * active. ReadAndClose and OpenShop are shared steps, each used twice: on two notice boards and on
 * two shop visits.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ViewsTests : GameFixture
{
    // The village of a player past the tutorials (but the one given), with every menu unlocked.
    private void Village(Define.Tutoral_Type unfinished = Define.Tutoral_Type.Null)
    {
        StartGame();
        GameSetting.GameHttpUrl = "http://203.0.113.10:9002/default.ashx";
        // Step 100 marks a tutorial finished and step 0 leaves the chosen one to run. With the
        // Null default, just the Null entry is left at 0.
        foreach (Define.Tutoral_Type type in Enum.GetValues(typeof(Define.Tutoral_Type))) Game_Data.tutor_data[type] = new TutoralSData { step = type == unfinished ? 0 : 100 };
        Game_Data.CurrentUnlockLevel[0] = 30;
        OpenVillage();
    }

    [Fact]
    public void AnEndedTutorialTakesItsTextOffTheScreen()
    {
        // The village menu asks its tutorial once it has shown the tribe.
        Game_Data.tribe = new Tribe { level = 1 };
        // The tribe is set before Village so the menu can show it and then ask for
        // StartBattleTutoral, the tutorial left unfinished.
        Village(Define.Tutoral_Type.StartBattleTutoral);
        TutoralManager tutorial = TutoralManager.getInstance();
        StepUntilAnswered(() => tutorial.infoText.gameObject.activeInHierarchy);

        // Its one step: the tap ends it.
        tutorial.bg_onclick();

        Assert.False(tutorial.infoText.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ADailyTaskRowShowsNoCountLeftFromTheAchievementRowBefore()
    {
        Village();
        foreach (Define.DaliyTaskType type in Enum.GetValues(typeof(Define.DaliyTaskType)))
            Game_Data.daliytask[(int)type] = new DaliyTask { id = (int)type };
        // The first quest at its second step, two rewards, takes the row that "Pay tax once" takes next.
        Game_Data.forevertask[1] = new ForeverTask { id = 1, last_subid = 1 };
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_task_menu();
        Task_menu_manager menu = ui.get_current_menu_manager<Task_menu_manager>();
        // Tab 1 first fills the rows with quest entries, then tab 0 redraws the same rows with
        // daily tasks. A count slot left on from tab 1 would stay visible.
        menu.togo_click(1);
        Step(2);

        menu.togo_click(0);
        Step(2);

        task_item tax = Array.Find(menu.GetComponentsInChildren<task_item>(), row => row.titleText.text == "Pay tax once");
        // The pay-tax row has one reward, so its first count slot shows and the second, used by
        // the two-reward quest, must be hidden.
        Assert.True(tax.item_count_list[0].gameObject.activeInHierarchy);
        Assert.False(tax.item_count_list[1].gameObject.activeInHierarchy);
    }

    [Fact]
    public void TheShortcutsArmyMenuLeadsToTheHeroesGodsAndTotemMergeMenusAndBack()
    {
        Village();
        ui.shortcut_mngr.switch_to_submenu("Army_Menu");
        Army_menu_manager army = ui.get_current_menu_manager<Army_menu_manager>();

        // Buttons 2, 3 and 4 open the heroes, gods and totem-merge menus. Each back method must
        // return to the army menu for the next click to reach its button.
        Click(army.btn_list[2]);
        ui.get_current_menu_manager<Heroes_menu_manager>().back_to_higher_menu();
        Click(army.btn_list[3]);
        Assert.Equal(Define.UI_submenu.Gods_Menu, UI_Root_manager.get_current_ui());
        ui.get_current_menu_manager<Gods_menu_manager>().back_to_op_menu();
        Click(army.btn_list[4]);
        ui.get_current_menu_manager<totem_hecheng_menu_manager>().back();

        Assert.Equal(Define.UI_submenu.Army_Menu, UI_Root_manager.get_current_ui());
    }

    [Fact]
    public void AChatLineSentOnTheAdventureMenuShowsInTheChat()
    {
        Village();
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_battle_menu();
        RiskMenu risk = ui.get_current_menu_manager<RiskMenu>();
        risk.Chat_OnClick();
        risk.OnChangeValue("hello");

        risk.send_massage();

        Assert.StartsWith("(世界) 我: hello (", risk.TextContaner.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void TheServerListShowsEachServersStateSprite()
    {
        StartGame();
        GameObject.Find("Login_manager").GetComponent<Login_manager>().Guest_Login();
        StepUntil(() => GameObject.Find("server_select_group") != null);
        Server_select_manager select = GameObject.Find("server_select_group").GetComponent<Server_select_manager>();

        select.open_server_list();

        server_select_item[] rows = select.server_list_root.GetComponentsInChildren<server_select_item>();
        Assert.Equal("顺畅", rows[0].stateText.text);
        // Row 0 and row 1 get sprites 1 and 0 from server_state_sprites, so each row's sprite
        // comes from its own server's state.
        Assert.Same(select.server_state_sprites[1], rows[0].stateImg.sprite);
        Assert.Same(select.server_state_sprites[0], rows[1].stateImg.sprite);
    }

    // Reads the notice of the board (login screen or village menu), closes its detail and sees
    // its texts go.
    private static void ReadAndClose(Notice_menu_manager board, Action close)
    {
        Click(board.trans.GetComponentInChildren<notice_element>().gameObject);
        Assert.True(board.d_content.gameObject.activeInHierarchy);
        close();
        Assert.False(board.d_title.gameObject.activeInHierarchy);
        Assert.False(board.d_content.gameObject.activeInHierarchy);
    }

    [Fact]
    public void AClosedNoticeDetailHidesItsTitleAndText()
    {
        StartGame();
        Game_Data.game_notice.Add(3, new Game_Notice { index = 3, title = "Update", date = "2016-05-01", content = "New gods" });
        Login_manager login = GameObject.Find("Login_manager").GetComponent<Login_manager>();
        // As the notice reply opens the board.
        login.notice_group_obj.SetActive(true);
        // Both close paths are checked to hide the detail's title and content: the login board's
        // close_notice and the village board's close_detail.
        ReadAndClose(login.notice_group_obj.GetComponent<Notice_menu_manager>(), login.close_notice);

        OpenVillage();
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_notice_menu();
        Notice_menu_manager menu = ui.get_current_menu_manager<Notice_menu_manager>();
        ReadAndClose(menu, menu.close_detail);
    }

    // The black market with one wood tile at the discount given.
    private Shop_menu_manager OpenShop(float discount)
    {
        // One black-market record whose last float is the discount. Reply 1034 is answered with
        // two zero ints.
        server.SetReply(1037, "double 600\nint 0\nint 1\nbegin\nint 1\nint 1\nint 1\nint 1\nint 1\nfloat " + discount + "\nend");
        server.SetReply(1034, "int 0\nint 0");
        // Returning to the main menu first lets a second call reopen the shop and redraw the same
        // tiles.
        ui.switch_to_submenu(Define.UI_submenu.Op_Menu, false, false);
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_shop_menu();
        StepUntilAnswered(() => UI_Root_manager.get_current_ui() == Define.UI_submenu.Shop_menu);
        Step(1);
        return ui.get_current_menu_manager<Shop_menu_manager>();
    }

    [Fact]
    public void AShopTileWithoutADiscountHidesTheLastDiscountsFigures()
    {
        Village();
        // The tile is captured on the first visit, and the second visit redraws this same object.
        // The test therefore catches figures left over from the 0.5 discount.
        shopitem tile = OpenShop(0.5f).black_market_contaner.item_list[0];
        Assert.True(tile.offcountText.gameObject.activeInHierarchy);

        OpenShop(1f);

        Assert.False(tile.offcountText.gameObject.activeInHierarchy);
        Assert.False(tile.basecostText.gameObject.activeInHierarchy);
        Assert.False(tile.offcostText.gameObject.activeInHierarchy);
    }

    [Fact]
    public void TheArenaTimerGoesWithTheArenaFight()
    {
        Village();
        Text timer = ui.battle_mngr.combat_mngr.pvp_timer_txt;
        ui.battle_mngr.switch_to_pvp();
        Step(30);
        Assert.True(timer.gameObject.activeInHierarchy);

        ui.battle_mngr.switch_to_pve();
        // Frames for the switch back to pve to take effect; the timer must then be hidden.
        Step(60);

        Assert.False(timer.gameObject.activeInHierarchy);
    }
}
