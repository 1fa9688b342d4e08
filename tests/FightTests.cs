using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FightTests : GameFixture
{
    /// <summary>
    /// The player state is filled in between StartGame and OpenVillage, so the main scene reads it
    /// when it loads.
    /// </summary>
    public FightTests()
    {
        StartGame();
        // The player as the login left him: three heroes in the army and the arena, every
        // tutorial done.
        GameSetting.GameHttpUrl = "http://127.0.0.1:9002/default.ashx";
        Game_Data.tribe = new Tribe { level = 1 };
        Game_Data.the_army_hero_index.AddRange(new[] { 1, 2, 3 });
        Game_Data.the_arena_hero_index.AddRange(new[] { 1, 2, 3 });
        for (int i = 1; i <= 3; i++)
            Game_Data.heroes[i] = new Hero(i, 5) { is_for_battle = true, skill_level = new List<int> { 1, 1, 1 } };
        // Runs after the three heroes are stored, so the game's sorted hero list includes them.
        Game_Data.sort_hero_list();
        foreach (Define.Tutoral_Type type in Enum.GetValues(typeof(Define.Tutoral_Type)))
            Game_Data.tutor_data[type] = new TutoralSData { step = 99 };
        foreach (Define.DaliyTaskType type in Enum.GetValues(typeof(Define.DaliyTaskType)))
            Game_Data.daliytask[(int)type] = new DaliyTask { id = (int)type };
        // Far enough for the arena to be open.
        Game_Data.CurrentUnlockLevel[0] = 25;
        for (int i = 0; i < 6; i++) Game_Data.fields.Add(new Field());
        // The god skill test replaces the god under key 4 with each god type in turn.
        Game_Data.gods[4] = new God(10, 1);

        // What the battle asks while a test looks elsewhere: no boss search time left over (the
        // shipped 1054 reply), waves that drop nothing, a boss win that pays nothing, and the boss
        // gallery stored.
        server.SetReply(1055, "string 0|0\nbyte 0");
        server.SetReply(1069, "string ");
        server.SetReply(1108, "");
        // Loads the village last, once the replies above are in place for the requests it may
        // send.
        OpenVillage();
    }

    /// <summary>
    /// Reads the warehouse count of item 501, with 0 when the item is missing, so a test can
    /// compare the count before and after.
    /// </summary>
    private static int Seeds()
    {
        int count;
        return Game_Data.warehouse_stock.items.TryGetValue(501, out count) ? count : 0;
    }

    // Opens the adventure as Op_menu's button does and, once the boss search is over, calls the boss.
    private void CallTheBoss()
    {
        // These replies are set before the battle menu opens, because TapTheBoss waits for the
        // search to end and for each request to be answered.
        server.SetReply(1054, "double 400");
        server.SetReply(1068, "");
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_battle_menu();
        RiskMenu risk = ui.get_current_menu_manager<RiskMenu>();
        TapTheBoss(risk);
        // A started boss fight leaves the game in manual mode, which the god skill buttons need.
        Assert.True(Define.is_manual_mode);
    }

    [Fact]
    public void Adventure_fights_waves_of_monsters_and_the_chest_brings_their_drops_home()
    {
        server.SetReply(1055, "string 120|60|1_501-2\nbyte 0");
        int gold = Game_Data.tribe.gold;
        int seeds = Seeds();
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_battle_menu();
        Assert.NotNull(ui.get_current_menu_manager<RiskMenu>());

        // Waits on gold because the chest pays only after waves have been fought, possibly many
        // frames later.
        StepUntil(() => Game_Data.tribe.gold == gold + 120);
        Assert.Equal(seeds + 2, Seeds());
    }

    [Fact]
    public void The_first_pack_of_a_wave_comes_with_its_passive_skills()
    {
        // A live reference to the enemy list, so the wait below sees units as they spawn.
        List<FightUnit> enemies = Singleton<FightManager>.GetInstance().enemyGroup.fightUnits;
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_battle_menu();
        // Map 1-1's first pack, a wolf or a boar of pool 1, fully spawned and rushing in.
        StepUntil(() => enemies.Count > 0 && ui.battle_mngr.combat_mngr.get_bg_speed() == Define.BG_Rush_Speed);

        // Their passive Thick_Skin puts its defence buff on them.
        Assert.All(enemies, e => Assert.NotNull(e.CheckSameBuffExist(103)));
        // The buff's 0.1 defence rate is compared to three decimal places, because a float is
        // checked.
        Assert.All(enemies, e => Assert.Equal(0.1f, e.defenceRateBuff, 3));
    }

    [Fact]
    public void The_lowest_hp_rules_pick_units_of_the_side_they_name()
    {
        FightManager fight = Singleton<FightManager>.GetInstance();
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_battle_menu();
        StepUntil(() => fight.enemyGroup.fightUnits.Count > 0 && fight.mineGroup.fightUnits.Count > 0);
        FightUnit hero = fight.mineGroup.fightUnits[0];

        // The hero comes from the player's side. The Friends rule must return a unit of that same
        // group, and the Targets rule a unit of the enemy group.
        Assert.Same(fight.mineGroup, TargetsSelectorUtil.GetTargets(TargetSelectType.GetMinHpFriends, hero, 0f)[0].fightGroup);
        Assert.Same(fight.enemyGroup, TargetsSelectorUtil.GetTargets(TargetSelectType.GetMinHpTargets, hero, 0f)[0].fightGroup);
    }

    [Fact]
    public void The_map_list_opens_the_next_area_once_its_forerunner_is_cleared_and_the_battle_moves_there()
    {
        // The first area's progress is set to 5, which is enough to open map 2 but leaves map 3
        // locked, as the asserts below show.
        Game_Data.MaxMinLevel[0] = 5;
        List<FightUnit> enemies = Singleton<FightManager>.GetInstance().enemyGroup.fightUnits;
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_battle_menu();
        StepUntilAnswered(() => enemies.Count > 0);
        ui.get_current_menu_manager<RiskMenu>().SelectMap_OnClick();
        Transform areas = ui.get_current_menu_manager<map_select_menu_manager>().elastic_container_obj.transform;
        // Maps 1 to 6, the third still locked.
        Assert.Equal(6, areas.childCount);
        Assert.True(areas.GetChild(2).GetComponent<map_item>().locked.activeSelf);

        map_item second = areas.GetChild(1).GetComponent<map_item>();
        Assert.False(second.locked.activeSelf);
        // A null pointer event is enough here, because MyButton's click handler does not read it.
        MyButton.Get(second.gameObject).OnPointerClick(null);
        Assert.Equal(2, Game_Data.current_map_area.main_index);
        Assert.Equal(1, Game_Data.current_map_area.stage_index);
        Assert.NotNull(ui.get_current_menu_manager<RiskMenu>());

        // Right after the switch the old wave is gone, before any unit of the new area spawns.
        Assert.Empty(enemies);
        StepUntil(() => enemies.Count > 0);
        // Every unit of the new area's first pack must be creature 502 or 503.
        Assert.All(enemies, e => Assert.Contains(e.fightUnitAttribute.id, new[] { 502, 503 }));
        // The area's background: terrain 2's two layers.
        Transform background = ui.battle_mngr.bg_mngr.transform;
        Assert.Equal(2, background.childCount);
        Assert.Equal(1, background.GetChild(0).childCount);
        Assert.Equal("forest_2_1(Clone)", background.GetChild(0).GetChild(0).name);
    }

    [Fact]
    public void Beating_the_stage_boss_pays_the_reward_and_opens_the_next_stage()
    {
        server.SetReply(1069, "string 300|40|2_5-1");
        // The progress is reset to 0 so the win can move it to 1, as asserted below.
        Game_Data.MaxMinLevel[0] = 0;
        // The last age, so the win does not go on to an age advance.
        Game_Data.tribe.age = Define.Tribe_age.Medieval_Age;
        int gold = Game_Data.tribe.gold;
        int material = Game_Data.warehouse_stock.materials[5];
        CallTheBoss();

        StepUntil(() => Game_Data.current_map_area.stage_index == 2);
        Assert.Equal(gold + 300, Game_Data.tribe.gold);
        Assert.Equal(material + 1, Game_Data.warehouse_stock.materials[5]);
        // After the win the first area's progress is 1 and the other two entries stay 0.
        Assert.Equal(new[] { 1, 0, 0 }, Game_Data.MaxMinLevel);
        Assert.Equal(2, Game_Data.CurrentUnlockLevel[0]);
        Assert.Equal(1L, Define.boss_gallery & 1L);
        // The fight leaves manual mode only after the win has been paid and the stage moved on.
        StepUntil(() => !Define.is_manual_mode);
    }

    [Fact]
    public void Every_god_skill_freezes_the_fight_for_its_show_and_then_lets_it_go_on()
    {
        CallTheBoss();
        // The clock first, while the boss still stands; the other gods' blows end the fight.
        foreach (int type in new[] { 10, 1, 2, 3, 4, 5, 6, 7, 8, 9, 11, 12, 13 })
        {
            Game_Data.gods[4] = new God(type, 1);
            // Fills the fever gauge, so the god button press is not refused.
            ui.manual_mngr.add_fever(100);
            ui.manual_mngr.god_btn_pressed(0);
            Assert.True(Define.is_god_releasing_skill);
            // A time scale of 0.00001 holds the fight almost still while the skill's show plays,
            // and it goes back to 1 afterwards.
            Assert.Equal(0.00001f, Time.timeScale);

            StepUntil(() => !Define.is_god_releasing_skill);
            Assert.Equal(1f, Time.timeScale);
            if (type == 10)
                Assert.All(Define.current_boss, boss => Assert.True(boss.attackSpeedRateBuff < 0f));
        }
    }

    [Fact]
    public void A_raid_costs_diamonds_and_brings_its_haul_home()
    {
        server.SetReply(1067, "int 1");
        server.SetReply(1066, "string 500|80|1_501-3");
        Game_Data.tribe.diamond = 50;
        int gold = Game_Data.tribe.gold;
        int seeds = Seeds();
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_battle_menu();
        StepUntil(() => Define.has_call_back);

        ui.get_current_menu_manager<RiskMenu>().Raids_OnClick();
        // Confirmed once no drop request of the running battle is pending, as a tap would be.
        StepUntilAnswered(() => ui.has_popmenu_active());
        // The second raid of the day costs StrikeCost's second row: 10 diamonds.
        ui.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu).ok_click();
        // Waits for the fee of 10 diamonds to leave the 50 set above, which shows the confirmation
        // went through.
        StepUntil(() => Game_Data.tribe.diamond == 40);

        Riad_popmenu haul = ui.open_popmenu_and_get_manager<Riad_popmenu>(Define.UI_popmenu.saodang_popmenu);
        Assert.Equal("1", haul.timeText.text);
        Assert.Equal(gold + 500, Game_Data.tribe.gold);
        Assert.Equal(seeds + 3, Seeds());
    }

    [Fact]
    public void With_the_days_raids_used_up_a_tip_says_so_and_no_timeout_follows()
    {
        // With 3 raids already used, the game shows a tip instead of the cost pop-up.
        server.SetReply(1067, "int 3");
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_battle_menu();
        StepUntil(() => Define.has_call_back);

        ui.get_current_menu_manager<RiskMenu>().Raids_OnClick();
        StepUntil(() => GameObject.Find("UI_Root").GetComponentInChildren<Text_tip>() != null);
        // The tip's text is a fixed phrase with the count joined straight onto it.
        Assert.Equal("No raids left today3", GameObject.Find("UI_Root").GetComponentInChildren<Text_tip>().info.text);
        Assert.False(ui.has_popmenu_active());
        // Steps slightly longer than the request timeout in 0.05 second frames. A request left
        // unanswered would show a warning by then.
        for (float t = 0f; t < TimeOutManager.time_out + 1f; t += 0.05f)
        {
            Host.Step(0.05f);
            System.Threading.Thread.Sleep(1);
        }
        Assert.Null(WarningManager.getInstance().current);
    }

    // The arena opened from the village and its one rival, Rival, challenged.
    private pvp_item ChallengeTheRival()
    {
        // Sets the replies for each request of the arena flow before entering it. The test later
        // finds the one rival under key 7 of pvp_target_Data.
        server.SetReply(1060, "int 12\nint 0");
        server.SetReply(1059, "double 0\nint 0\nint 1\nbegin\nint 7\nstring Rival\nint 500\nstring 1\nint 0\nint 2\nend");
        server.SetReply(1061, string.Join("\n", "int 0", "int 0", "int 0", "int 1",
            "begin", "int 7", "int 11", "string Brute", "int 1", "int 1", "int 0", "int 0", "int 0", "int 0",
            "int 0", "int 0", "int 0", "int 0", "int 0", "double 0", "end", "int 0", "int 0", "int 0"));
        server.SetReply(1058, "int 830");
        // The player starts at 800 win points, and the reply to the challenge result raises them
        // to 830.
        Game_Data.tribe.WinPoints = 800;
        ui.shortcut_mngr.switch_to_submenu("pvp_main_menu");
        // Waits until the rival list has come in and no request is pending, so enter_pvp finds the
        // list filled.
        StepUntilAnswered(() => Game_Data.pvp_target_Data.Count == 1);

        ui.get_current_menu_manager<pvp_main_menu_manager>().enter_pvp();
        pvp_item rival = ui.get_current_menu_manager<PVP_menu_manager>().item_list[0];
        Assert.Equal("Rival", rival.NameText.text);
        // Opens the challenge. The fight itself runs over the frames that the calling test steps.
        MyButton.Get(rival.Button_Challenge).OnPointerClick(null);
        return rival;
    }

    [Fact]
    public void An_arena_challenge_fights_the_rivals_army_and_records_the_win()
    {
        pvp_item rival = ChallengeTheRival();
        // The new win points arrive only once the fight has ended and its result has been
        // answered.
        StepUntil(() => Game_Data.tribe.WinPoints == 830);

        Assert.Equal(1, Game_Data.pvp_target_Data[7].WinDetailInfo);
        Assert.True(rival.winObj.activeSelf);
        StepUntil(() => !Define.is_pvp_fighting);
    }

    [Fact]
    public void Leaving_the_app_during_an_arena_fight_sends_the_loss_with_no_timeout()
    {
        ChallengeTheRival();
        StepUntilAnswered(() => Define.is_pvp_fighting);

        // Sends the pause message that Unity sends when the app goes to the background, to the
        // object that handles it during the fight.
        ui.pvp_info_mngr.gameObject.SendMessage("OnApplicationPause", true);
        // The loss goes out at once, so a request is pending right after the pause.
        Assert.False(Define.has_call_back);
        StepUntil(() => Define.has_call_back);
        Assert.Null(WarningManager.getInstance().current);
    }

    [Fact]
    public void Tapping_next_again_while_a_ranking_page_is_asked_keeps_to_that_page()
    {
        ui.shortcut_mngr.switch_to_submenu("pvp_main_menu");
        StepUntilAnswered(() => ui.get_current_menu_manager<pvp_main_menu_manager>() != null);
        ui.get_current_menu_manager<pvp_main_menu_manager>().enter_rank();
        pvp_rank_menu_manager ranking = ui.get_current_menu_manager<pvp_rank_menu_manager>();
        StepUntil(() => Define.has_call_back);

        // The second tap comes while the first page request is still pending, so it must not move
        // on to a further page.
        ranking.next();
        ranking.next();
        StepUntil(() => Define.has_call_back);
        // Page 2 starts at rank 7.
        Assert.Equal("7", ranking.item_list[0].rankText.text);
    }
}
