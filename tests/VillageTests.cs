/*
 * Exercises village features against scripted server replies, one action number per reply. The
 * constructor runs before each test and leaves what a finished login would: a game server address,
 * the formation closed, a level-1 tribe, six empty fields and the village open. Tests set the
 * replies they need, reach a menu through a building, a menu manager or a popmenu, and wait for
 * the answer before checking Game_Data and the UI. Define.has_call_back is false while a request
 * is pending and true once it is answered or times out, as the time-out test shows.
 */
using System;
using UnityEngine;
using Xunit;

public class VillageTests : GameFixture
{
    public VillageTests()
    {
        StartGame();
        // What login leaves: the game server's address, the tribe with no army (so no battle runs
        // beside the village); the village's random event is over (the shipped 1074 reply).
        GameSetting.GameHttpUrl = "http://203.0.113.10:9001/Service.aspx";
        Home_Character_manager.is_formation_open = false;
        Game_Data.tribe = new Tribe { level = 1 };
        // Adds six empty fields without clearing Game_Data.fields first.
        for (int i = 0; i < 6; i++) Game_Data.fields.Add(new Field());
        OpenVillage();
    }

    // The village building that opens the menu, once the home background has loaded.
    private GameObject Building(Define.UI_submenu menu)
    {
        Village_Button found = null;
        // The background loads over several frames, so the search repeats on each step. The lambda
        // assigns found as a side effect, so the match is kept once the wait ends.
        StepUntil(() => (found = Array.Find(ui.home_mngr.bg_mngr.GetComponentsInChildren<Village_Button>(), b => b.new_submenu_index == menu)) != null);
        return found.gameObject;
    }

    [Fact]
    public void SigningInOnTheCalendarGrantsTheNextDaysReward()
    {
        // Reply 1033 gives two signed days, and 1032 is answered with an empty body.
        server.SetReply(1033, "int 2\ndouble 90000");
        server.SetReply(1032, "");
        // Cleared first, so the wait after the click ends only once the sign-in has been answered.
        Red_Dot.has_sign_in = false;
        Game_Data.warehouse_stock = new Stock();

        Click(Building(Define.UI_submenu.Qiandao_menu));
        StepUntil(() => UI_Root_manager.get_current_ui() == Define.UI_submenu.Qiandao_menu);
        Qiandao_menu_manager menu = ui.get_current_menu_manager<Qiandao_menu_manager>();
        Assert.Equal(2, Game_Data.TotalSignDay);
        // With two days signed, items 0 and 1 are ticked and item 2, the next day, is not.
        Assert.True(menu.item_list[1].GetComponent<qiandao_item>().duihao.activeSelf);
        Assert.False(menu.item_list[2].GetComponent<qiandao_item>().duihao.activeSelf);
        Assert.Equal("50", menu.seven_item_count_list[1].text);

        Click(menu.item_list[2].GetComponent<qiandao_item>().itemImg.gameObject);
        StepUntil(() => Red_Dot.has_sign_in);
        // The next day's reward lands as 5 of material 1 in the fresh stock.
        Assert.Equal(5, Game_Data.warehouse_stock.materials[1]);
        Assert.True(menu.item_list[2].GetComponent<qiandao_item>().duihao.activeSelf);
        Assert.True(Define.has_call_back);
    }

    [Fact]
    public void ClickingAWalkerInTheFaithMoodCollectsFaith()
    {
        server.SetReply(1087, "int 40");
        // One faith is waiting to collect. The reply's 40 becomes the remaining faith and the 1
        // moves into faith, which is what the wait checks.
        Game_Data.tribe.remain_faith = 1;
        Step(1);
        Village_Walker walker = ui.home_mngr.char_mngr.GetComponentInChildren<Village_Walker>();
        walker.copy_truth_value(100, true, -1, 0); // its bubble shows mood 0, which show_bubble picks at random

        Click(walker.gameObject);
        StepUntil(() => Game_Data.tribe.remain_faith == 40 && Game_Data.tribe.faith == 1);
        Assert.True(Define.has_call_back);
    }

    [Fact]
    public void ClaimingAMailsAttachmentAddsItAndDeletesTheMail()
    {
        // One mail record: id 7, text Gift, attachments 0_500 and 4_3_2, a long, Elder (which the
        // row shows as its title) and a zero byte. The asserts read the attachments as 500 gold
        // and 2 of material 3.
        server.SetReply(1051, "int 1\nbegin\nint 7\nstring Gift\nstring 0_500|4_3_2\nlong 1462060800\nstring Elder\nbyte 0\nend");
        // 1052 is the deletion, as the time-out test shows; 1053 also gets an empty answer.
        server.SetReply(1053, "");
        server.SetReply(1052, "");
        Game_Data.warehouse_stock = new Stock();

        Click(Building(Define.UI_submenu.Xinxiang_menu));
        StepUntil(() => UI_Root_manager.get_current_ui() == Define.UI_submenu.Xinxiang_menu);
        Step(1);
        xinxiang_item row = ui.get_current_menu_manager<Xinxiang_menu_manager>().Contaner.GetComponentInChildren<xinxiang_item>();
        Assert.Equal("Elder", row.title.text);

        Click(row.gameObject);
        Xinjian_menu_manager mail = ui.get_current_menu_manager<Xinjian_menu_manager>();
        Assert.Equal("Gift", mail.info.text);
        Assert.Equal(2, mail.reward_conter.childCount);
        // Claiming credits both attachments, deletes the mail and returns to the mail list.
        mail.reward_click();
        StepUntil(() => UI_Root_manager.get_current_ui() == Define.UI_submenu.Xinxiang_menu);
        Assert.Equal(500, Game_Data.tribe.gold);
        Assert.Equal(2, Game_Data.warehouse_stock.materials[3]);
        Assert.Empty(Game_Data.mail_date);
        Assert.True(Define.has_call_back);
    }

    [Fact]
    public void EnoughProsperityRaisesTheTribeLevelOnTheMainMenu()
    {
        server.SetReply(1031, "");
        Game_Data.tribe.level = 3;
        Game_Data.tribe.boom = 2500;

        ui.switch_to_submenu(Define.UI_submenu.Notice_menu);
        // Leaving the notice menu returns to the main menu, which performs the level update
        // checked here. With 2500 prosperity the tribe goes from level 3 to 5, and the header
        // reads 2500/3000.
        ui.get_current_menu_manager<Notice_menu_manager>().back();
        StepUntilAnswered(() => Game_Data.tribe.level == 5);
        Op_menu_manager op = ui.get_current_menu_manager<Op_menu_manager>();
        Assert.Equal("Lv.5", op.tribLv.text);
        Assert.Equal("2500/3000", op.tribinfo.text);
    }

    [Fact]
    public void ClearingTheNeededStageAfterABattleAdvancesTheTribeAge()
    {
        server.SetReply(1030, "");
        // A max level of 1 on the first map, together with the boss-win layer, is enough for the
        // age to advance to Ancient.
        Game_Data.MaxMapLevel = new[] { 1, 0, 0 };
        Game_Data.MaxMinLevel = new[] { 1, 0, 0 };
        Battle_Win_manager win = Host.CreateSceneObject("Boss_Win_Layer", typeof(Battle_Win_manager)).GetComponent<Battle_Win_manager>(); // a boss win's result

        win.back_onclick();
        StepUntil(() => Define.panel_age == Define.Tribe_age.Ancient_Age);
        Assert.Equal(Define.Tribe_age.Ancient_Age, Game_Data.tribe.age);
        // The new age is also saved to PlayerPrefs, as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Panel_Age"));
        Assert.True(Define.has_call_back);
    }

    [Fact]
    public void ClaimingAFinishedDailyTaskGivesItsRewards()
    {
        server.SetReply(1080, "");
        Game_Data.daliytask.Clear();
        Game_Data.daliytask.Add(1, new DaliyTask { id = 1, count = 3 });
        // A pay-tax task at count 0, whose row must read 0/1.
        Game_Data.daliytask.Add((int)Define.DaliyTaskType.kPayTax, new DaliyTask { id = (int)Define.DaliyTaskType.kPayTax });
        Game_Data.warehouse_stock = new Stock();

        ui.switch_to_submenu(Define.UI_submenu.Task_menu);
        Step(2);
        task_item[] rows = ui.get_current_menu_manager<Task_menu_manager>().Contaner.GetComponentsInChildren<task_item>();
        Assert.Contains(rows, r => r.titleText.text == "Pay tax once" && r.countText.text.EndsWith(">0</color>/1"));
        // Task 1 at count 3 is finished, so its row comes first and shows the claim mask.
        task_item row = rows[0];
        Assert.Equal(1, row.task_id);
        Assert.True(row.mask.activeSelf);

        Click(row.mask);
        StepUntilAnswered(() => Game_Data.daliytask[1].rewarded);
        Step(30);
        // Task 1's rewards are 200 gold and 5 of material 1, added to the fresh stock.
        Assert.Equal(200, Game_Data.tribe.gold);
        Assert.Equal(5, Game_Data.warehouse_stock.materials[1]);
    }

    [Fact]
    public void PayingTaxTradesTheChosenMaterialsForFaith()
    {
        server.SetReply(1065, "");
        Game_Data.warehouse_stock = new Stock();
        // Four of material 3 in stock. One reduce step in the count popup brings the amount to 3,
        // so the popup starts at the full stock.
        Game_Data.warehouse_stock.materials[3] = 4;
        Game_Data.daliytask.Clear();
        Game_Data.daliytask.Add(4, new DaliyTask { id = 4 });

        ui.switch_to_submenu(Define.UI_submenu.PayTax_menu);
        Step(1);
        PayTax_menu_manager menu = ui.get_current_menu_manager<PayTax_menu_manager>();
        Click(menu.grid_rect.GetComponentInChildren<paytax_item>().gameObject);
        paytax_item_popmenu_manager count = ui.open_popmenu_and_get_manager<paytax_item_popmenu_manager>(Define.UI_popmenu.paytax_item_popmenu);
        count.reduce_btn();
        count.sure_click();
        Assert.Equal("3", menu.current_pay_Text.text);

        menu.pay_tax();
        ui.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu).ok_click();
        // Paying 3 materials gives 3 faith, leaves 4 − 3 = 1 in stock, counts one pay-tax daily
        // task and resets the shown amount to 0.
        StepUntilAnswered(() => Game_Data.tribe.faith == 3);
        Assert.Equal(1, Game_Data.warehouse_stock.materials[3]);
        Assert.Equal(1, Game_Data.daliytask[4].count);
        Assert.Equal("0", menu.current_pay_Text.text);
    }

    [Fact]
    public void ChoosingAPortraitChangesTheHeadIcon()
    {
        server.SetReply(1017, "");
        Game_Data.HeadIconId = 0;
        ui.get_current_menu_manager<Op_menu_manager>().headicon_click(null);
        HeadIcon_menu_manager menu = ui.get_current_menu_manager<HeadIcon_menu_manager>();

        // The third portrait is creature 3, whose icon_index becomes the head icon once the server
        // answers.
        Click(menu.grid_rect.GetComponentsInChildren<headicon_item>()[2].iconImg.gameObject);
        ui.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu).ok_click();
        StepUntilAnswered(() => Game_Data.HeadIconId == Base_Data.creature[3].icon_index);
        // After going back, the main menu's head sprite must be the small hero icon looked up for
        // the new id.
        menu.back();
        Assert.Same(Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO, Game_Data.HeadIconId),
            ui.get_current_menu_manager<Op_menu_manager>().headIcon.sprite);
    }

    [Fact]
    public void RenamingAHeroSendsTheNewName()
    {
        server.SetReply(1013, "");
        Hero hero = new Hero { name = "Ugg" };
        ChangeName_popmenu_manager pop = ui.open_popmenu_and_get_manager<ChangeName_popmenu_manager>(Define.UI_popmenu.change_name);
        pop.init(hero);

        pop.input.text = "Grok";
        // input_change picks up the typed text before sure_click sends it. The hero is renamed on
        // the answer, and the popmenu closes.
        pop.input_change();
        pop.sure_click();
        StepUntilAnswered(() => hero.name == "Grok");
        Assert.False(ui.has_popmenu_active());
    }

    [Fact]
    public void ReadingANoticeOpensItsDetail()
    {
        // Cleared so the board holds just this notice and its first row is this one.
        Game_Data.game_notice.Clear();
        Game_Data.game_notice.Add(3, new Game_Notice { index = 3, title = "Update", date = "2016-05-01", content = "New gods" });
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_notice_menu();
        Notice_menu_manager menu = ui.get_current_menu_manager<Notice_menu_manager>();

        notice_element row = menu.trans.GetComponentInChildren<notice_element>();
        Assert.Equal("Update", row.title.text);
        Click(row.gameObject);
        Assert.True(menu.detail_obj.activeSelf);
        Assert.Equal("New gods", menu.d_content.text);
    }

    [Fact]
    public void SettingsSwitchHandsAndTheVillagesAgeUpToTheTribes()
    {
        Game_Data.tribe.age = Define.Tribe_age.Ancient_Age;
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_setting_menu();
        Setting_Pop_Menu_manager setting = ui.open_popmenu_and_get_manager<Setting_Pop_Menu_manager>(Define.UI_popmenu.Setting_Popmenu);

        setting.hand_habit_change();
        Assert.Equal("left_hand", PlayerPrefs.GetString("Using_Habit"));
        // The left-handed layout moves the shortcut bar to x = −258.
        Assert.Equal(-258f, ui.shortcut_container_trans.localPosition.x);

        // The age backgrounds are pressed only after the home background finishes loading.
        StepUntil(() => !ui.is_loading_home_bg());
        setting.ancient_age_bg_press();
        Assert.Equal(Define.Tribe_age.Ancient_Age, Define.panel_age);
        Assert.Equal(1, PlayerPrefs.GetInt("Panel_Age"));
        // The tribe is in the Ancient age, so pressing the medieval background leaves panel_age
        // unchanged and shows the locked-age tip.
        setting.medieval_age_bg_press();
        Assert.Equal(Define.Tribe_age.Ancient_Age, Define.panel_age);
        Assert.Equal(Language_manager.get_value(Define.string_type.Ui, "warming_age_locked"), GameObject.Find("UI_Root").GetComponentInChildren<Text_tip>().info.text);
    }

    [Fact]
    public void BindingAPhoneAsksForACodeThenBinds()
    {
        // The replies are JSON with StateCode 0. IsBind 0 reports no bound phone, after which the
        // bind popmenu opens.
        server.SetReply(10014, "{\"StateCode\":0,\"StateDescription\":\"\",\"Data\":{\"IsBind\":0}}");
        server.SetReply(10011, "{\"StateCode\":0,\"StateDescription\":\"\",\"Data\":{}}");
        server.SetReply(10013, "{\"StateCode\":0,\"StateDescription\":\"\",\"Data\":{}}");
        Setting_Pop_Menu_manager setting = ui.open_popmenu_and_get_manager<Setting_Pop_Menu_manager>(Define.UI_popmenu.Setting_Popmenu);
        setting.bind_phoneNum_click();
        StepUntil(() => ui.has_popmenu_active() && UI_Root_manager.get_current_popmenu() == Define.UI_popmenu.bangdingshouji_popmenu);
        BindPhoneNub_popmenu pop = ui.open_popmenu_and_get_manager<BindPhoneNub_popmenu>(Define.UI_popmenu.bangdingshouji_popmenu);

        pop.userphone_input.text = "13812345678";
        pop.user_input_change();
        // Asking for a code shows the mask. The wait on has_call_back lets the code request finish
        // before the code is entered.
        pop.get_checkcode();
        Assert.True(pop.mask.activeSelf);
        StepUntil(() => Define.has_call_back);
        pop.checkcode_input.text = "123456";
        pop.checkcode_input_change();
        pop.sure_click();
        // A successful bind closes its popmenu and leaves the settings popmenu current.
        StepUntilAnswered(() => UI_Root_manager.get_current_popmenu() == Define.UI_popmenu.Setting_Popmenu);
    }

    [Fact]
    public void AVisitorTalksOffersItsOptionsRewardsTheChoiceThenSaysFarewell()
    {
        // 1074 switches the village event on, so its trigger object shows.
        server.SetReply(1074, "int 1\ndouble 0\nint 0");
        server.SetReply(1075, "string");
        Home_Character_manager village = ui.home_mngr.char_mngr;
        StepUntil(() => village.event_trigger_obj.activeSelf);

        Click(village.event_button);
        Conversation_manager talk = null;
        StepUntil(() => (talk = ui.event_conversation_container_trans.GetComponentInChildren<Conversation_manager>()) != null);
        Assert.Equal("Hello, chief!", talk.speech_text.text);
        Assert.False(talk.option_text_list[0].gameObject.activeSelf);
        // The first click on the talk moves from the greeting to the Yes and No options.
        Click(talk.gameObject);
        Assert.Equal(new[] { "Yes", "No" }, talk.option_text_list.ConvertAll(t => t.text));
        Assert.True(talk.option_text_list[1].gameObject.activeSelf);

        // Picking the second option sends the choice. Its answer brings the reply line and, after
        // the extra frames, 20 experience.
        Click(talk.option_text_list[1].gameObject);
        StepUntilAnswered(() => talk.speech_text.text == "Maybe later.");
        Step(30);
        Assert.Equal(20, Game_Data.tribe.exp);
        Assert.False(talk.option_text_list[1].gameObject.activeSelf);
        // Clicking past the reply ends this talk, so the next visit opens with the farewell line.
        Click(talk.gameObject);
        Step(1);

        Click(village.event_button);
        StepUntil(() => (talk = ui.event_conversation_container_trans.GetComponentInChildren<Conversation_manager>()) != null);
        Assert.Equal("Farewell.", talk.speech_text.text);
    }

    [Fact]
    public void AnUnansweredMailDeletionTimesOutLikeAnyRequest()
    {
        server.SetReply(1053, "");
        server.SetReply(1052, null); // the deletion gets no answer
        Game_Data.mail_date.Clear();
        Game_Data.mail_date.Add(7, new Mail_Data { id = 7, title = "Gift", attach = "0_500" });
        Xinjian_menu_manager mail = ui.switch_to_submenu_and_get_menu_manager<Xinjian_menu_manager>(Define.UI_submenu.Xinjian_menu);
        mail.init(7);

        mail.reward_click();
        // The attachment's 500 gold is credited while the deletion is still pending, so
        // has_call_back stays false until the request times out.
        StepUntil(() => Game_Data.tribe.gold == 500);
        Assert.False(Define.has_call_back);
        StepUntil(() => Define.has_call_back);
        // The mail stays because its deletion was not confirmed.
        Assert.True(Game_Data.mail_date.ContainsKey(7));
    }

    [Fact]
    public void ClaimingAStageRewardOffersTheNextStage()
    {
        server.SetReply(1082, "");
        Game_Data.last_rewarded_level.Clear();
        Game_Data.pass_level.Clear();
        Game_Data.forevertask.Clear();
        for (int diff = 1; diff <= 3; diff++)
        {
            Game_Data.last_rewarded_level.Add(diff, 0);
            // Only difficulty 1 has passed stages, two of them, and nothing is rewarded yet.
            Game_Data.pass_level.Add(diff, diff == 1 ? 2 : 0);
        }
        Task_menu_manager menu = ui.switch_to_submenu_and_get_menu_manager<Task_menu_manager>(Define.UI_submenu.Task_menu);
        menu.togo_click(1);
        Step(1);

        task_item[] rows = menu.Contaner.GetComponentsInChildren<task_item>();
        // Row 1_3_1 is listed without a claim mask, while row 1_1_1 is claimable.
        Assert.Contains(rows, r => r.key == "1_3_1" && !r.mask.activeSelf);
        task_item row = Array.Find(rows, r => r.key == "1_1_1");
        Assert.True(row.mask.activeSelf);
        Click(row.mask);
        StepUntilAnswered(() => Game_Data.last_rewarded_level[1] == 1);
        Step(30);
        // Claiming gives 100 gold and records 1 as the last rewarded stage. The redrawn list then
        // offers 1_1_2, claimable because two stages are passed.
        Assert.Equal(100, Game_Data.tribe.gold);
        Assert.Contains(menu.Contaner.GetComponentsInChildren<task_item>(), r => r.key == "1_1_2" && r.mask.activeSelf);
    }

    [Fact]
    public void LeavingForTheStartScreenEndsTheRedDotCheck()
    {
        ui.open_popmenu_and_get_manager<Setting_Pop_Menu_manager>(Define.UI_popmenu.Setting_Popmenu).exit_to_start();
        StepUntil(() => Application.loadedLevelName == "login");

        // No river-god task is done: a check still running would clear the flag.
        Red_Dot.has_river_god_complete = true;
        // Sleep waits in real time rather than by stepping frames, giving any check still running
        // time to clear the flag.
        System.Threading.Thread.Sleep(500);
        Assert.True(Red_Dot.has_river_god_complete);
    }

    [Fact]
    public void ABossReplayIsNotEndedByTheLoseLayersAutoClose()
    {
        server.SetReply(1068, "");
        // A boss fight lost: the lose layer arms its 5 s auto-close.
        ui.switch_to_manual_battle_mode();
        ui.manual_mngr.open_lose_layer();
        Battle_Lose_manager lose = ui.manual_mngr.Boss_Lose_Layer.GetComponent<Battle_Lose_manager>();

        lose.replay_onclick();
        // Zero-length steps hold game time still, while 1 ms sleeps let the replay's reply arrive
        // in real time. The loop stops once the lose layer hides, after at most 5000 rounds.
        for (int i = 0; i < 5000 && lose.gameObject.activeSelf; i++)
        {
            Host.Step(0f); // the reply comes in before those 5 s are up
            System.Threading.Thread.Sleep(1);
        }
        // More frames run so that an auto-close still armed would act before manual mode is
        // checked.
        Step(130);
        Assert.True(Define.is_manual_mode);
    }
}
