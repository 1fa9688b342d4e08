using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class DataTests : GameFixture
{
    [Fact]
    public void Start_up_loads_every_table_and_the_texts()
    {
        Scenes.Register();
        Application.LoadLevel(Scenes.FirstScene);
        StepUntil(() => Application.loadedLevelName == "new_game");

        // The last table loaded, and rows of the tables that refer to each other agree.
        Assert.Equal(3, Base_Data.diamondshopData.Count);
        Assert.Equal("Caveman", Base_Data.creature[1].name_key);
        Assert.Equal(200, Base_Data.creature[1].level_data[1].base_attribute[Define.Attribute_type.Hit_Point]);
        int pool = Base_Data.map_monster[1][1][1].pool_index;
        Assert.Contains(Base_Data.monster_pool[pool].monster_list[0], Base_Data.creature.Keys);
        Assert.Equal(14, Base_Data.get_totem_index_by_class_and_level(2, 2));
        Assert.Equal(2, Base_Data.get_material_index_by_sort_index(2));
        Assert.True(Base_Data.skill[3].is_passive());
        Assert.Equal(2, Base_Data.tutor["FieldTutoral"].step);
        Assert.Equal(1, Base_Data.tutor_step["FieldTutoral_1"].need_finger);
        Assert.Equal(new Vector2(-100f, 100f), Base_Data.tutor_step["FieldTutoral_1"].top_left);
        Assert.Equal(300, Base_Data.get_bossCd_bymapId("1_1_3"));
        Assert.Equal("Not enough gold", Language_manager.get_value(Define.string_type.Tip, "notenough_gold"));
        Assert.Contains(Language_manager.get_random_name(), new List<string> { "Ugg", "Mok", "Tala", "Brak", "Rua" });
    }

    [Fact]
    public void On_a_decimal_comma_device_the_tables_decimals_read_as_written()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            // Base_Data reads its tables once a process, so the 1-1 Normal boss row (half strength)
            // is read here the way Base_Data reads each row.
            string[] lines = Resources.Load<TextAsset>("Data/Map_Area/Boss_Data").text.Split('\r');
            Csv_Data.init_value_index(lines[0]);
            Map_Boss_Data boss = new Map_Boss_Data();
            boss.parse_with_string(lines[16].Trim());
            Assert.Equal(0.5f, boss.hp_factor);

            Scenes.Register();
            Application.LoadLevel(Scenes.FirstScene);
            StepUntil(() => Application.loadedLevelName == "new_game");
            // The stun's 0.6 s, from this start-up's own copy: Singleton keeps the process's first,
            // read under an earlier test's culture.
            ResourcesManager resources = GameObject.Find("XXX").GetComponent<ResourcesManager>();
            Assert.Equal(0.6f, resources.buffDatas[101][1].lastTime);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void Texts_fall_back_to_their_key_and_take_parameters_and_font_sizes()
    {
        Language_manager.language_data.init();

        Assert.Equal("no_such_key", Language_manager.get_value(Define.string_type.Ui, "no_such_key"));
        Assert.Equal("Bonus 3: +25", Language_manager.get_value_with_inserted_parameter_value(Define.string_type.Item, "common_bouns_des_3", "25"));
        Assert.Equal("Heavy Blow: deals 12% damage.", Language_manager.get_value_with_inserted_parameter(Define.string_type.Skill, "des_Heavy_Blow", new List<string> { "12", "1" }));
        Assert.Equal("Start", Language_manager.get_content("Start#28"));
        Assert.Equal(28, Language_manager.get_font_size("Start#28"));
        Assert.Equal(0, Language_manager.get_font_size("Start"));
    }

    // The start's clicks (example/clicks.txt), from the login screen into the village.
    private void EnterTheVillage()
    {
        StartGame();
        foreach (string line in new[] { "Login_manager Guest_Login", "Login_manager enterGame",
            "new_tribe_group/input_txt set_text Ugg", "new_tribe_group new_name_edited",
            "new_tribe_group accept_new_name", "Login_manager close_notice" })
        {
            bool clicked = false;
            StepUntil(() => clicked || (clicked = PlayerInput.Act(line)));
        }
        StepUntilAnswered(() => Application.loadedLevelName == "main" && Define.UI_Root_mngr != null);
        ui = Define.UI_Root_mngr;
    }

    [Fact]
    public void The_day_the_shipped_replies_give_has_no_maintenance_due_and_the_tasks_each_job_reports()
    {
        EnterTheVillage();
        // Red_Dot_manager pops the maintenance warning once maintain_time has passed.
        Assert.True(Red_Dot.maintain_time > DateTime.Now.AddDays(1));

        // A boss win, a raid, paying tax, an arena fight... each adds to its kind's daily task.
        foreach (Define.DaliyTaskType type in Enum.GetValues(typeof(Define.DaliyTaskType)))
            Game_Data.save_daliytask(type);
        Assert.Equal(1, Game_Data.daliytask[(int)Define.DaliyTaskType.kPvpBattle].count);

        // The river god menu (and the red dot's check) reads tasks 1 to 3.
        ui.switch_to_submenu(Define.UI_submenu.Rivergod_menu);
        Rivergod_menu_manager river = ui.get_current_menu_manager<Rivergod_menu_manager>();
        Assert.EndsWith("/15", river.item_list[2].count_text_list[0].text);
    }

    // A player past the tutorials, with a level-5 hero in the army.
    private void PastTheTutorialsWithAHero(Tribe tribe)
    {
        StartGame();
        GameSetting.GameHttpUrl = "http://127.0.0.1:9002/default.ashx";
        Game_Data.tribe = tribe;
        Game_Data.heroes[1] = new Hero(1, 5) { is_for_battle = true, skill_level = new List<int> { 1, 1, 1 } };
        Game_Data.the_army_hero_index.Add(1);
        Game_Data.sort_hero_list();
        foreach (Define.Tutoral_Type type in Enum.GetValues(typeof(Define.Tutoral_Type)))
            Game_Data.tutor_data[type] = new TutoralSData { step = 99 };
    }

    [Fact]
    public void The_next_map_after_a_cleared_first_one_has_five_stages_of_rates_waves_and_a_boss()
    {
        // The player has cleared map 1 and has a god.
        PastTheTutorialsWithAHero(new Tribe { level = 1 });
        Game_Data.gods[4] = new God(1, 1);
        for (int i = 0; i < 6; i++) Game_Data.fields.Add(new Field());
        Game_Data.MaxMinLevel[0] = 5;
        Game_Data.CurrentUnlockLevel[0] = 10;
        server.SetReply(1055, "string 0|0\nbyte 0");
        server.SetReply(1054, "double 0"); // the search runs until the boss is asked for below
        OpenVillage();
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_battle_menu();
        RiskMenu risk = ui.get_current_menu_manager<RiskMenu>();

        risk.NextMinMap_OnClick();
        Assert.Equal(2, Game_Data.current_map_area.main_index);
        for (int stage = 2; stage <= 5; stage++)
        {
            StepUntil(() => !ui.is_loading_map());
            risk.minMap_Onclick(stage - 1);
            Assert.Equal(stage, Game_Data.current_map_area.stage_index);
            Assert.Equal(1000 + 100 * stage + "/h", risk.GoldCountText.text);
        }
        List<FightUnit> enemies = Singleton<FightManager>.GetInstance().enemyGroup.fightUnits;
        StepUntil(() => enemies.Count > 0);
        Assert.All(enemies, e => Assert.Equal(5, e.fightUnitAttribute.level));

        server.SetReply(1054, "double 400");
        server.SetReply(1068, "");
        TapTheBoss(risk);
        Assert.Equal(902, Define.current_boss[0].fightUnitAttribute.id);
        Assert.Equal(5, Define.current_boss[0].fightUnitAttribute.level);
    }

    [Fact]
    public void Hard_opened_by_a_cleared_map_starts_its_battle_at_the_first_stage()
    {
        // The player has cleared map 1, so Hard is open from 1-1.
        PastTheTutorialsWithAHero(new Tribe { level = 1, Max_Difficulty = 1 });
        Game_Data.MaxMinLevel[0] = 5;
        Game_Data.CurrentUnlockLevel[0] = 6;
        Game_Data.MaxMapLevel[1] = 1;
        Game_Data.CurrentUnlockLevel[1] = 5;
        server.SetReply(1055, "string 0|0\nbyte 0");
        OpenVillage();
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_battle_menu();
        RiskMenu risk = ui.get_current_menu_manager<RiskMenu>();
        StepUntil(() => !ui.is_loading_map());

        risk.select_nomal_btn_click();
        risk.nomal_btn_click(1);

        Assert.Equal(2, Game_Data.current_map_area.difficulty);
        Assert.Equal("900/h", risk.GoldCountText.text);
        List<FightUnit> enemies = Singleton<FightManager>.GetInstance().enemyGroup.fightUnits;
        StepUntil(() => enemies.Count > 0);
        Assert.NotEmpty(enemies);
    }

    [Fact]
    public void A_tribe_at_5_5_that_beats_its_boss_opens_fishing()
    {
        // The player has cleared 5-4 (unlocked level 25); the hero is fed well past the boss's level 5.
        PastTheTutorialsWithAHero(new Tribe { level = 1, age = Define.Tribe_age.Medieval_Age });
        Game_Data.heroes[1].attribute_bouns[Define.Attribute_type.Hit_Point] = 9000;
        Game_Data.heroes[1].attribute_bouns[Define.Attribute_type.Physical_Damage] = 1200;
        for (int i = 0; i < 6; i++) Game_Data.fields.Add(new Field());
        Game_Data.daliytask[(int)Define.DaliyTaskType.kBossBattleWin] = new DaliyTask { id = (int)Define.DaliyTaskType.kBossBattleWin };
        Game_Data.current_map_area = new Map_Area(5, 5, 1);
        Game_Data.MaxMapLevel[0] = 5;
        Game_Data.MaxMinLevel[0] = 4;
        Game_Data.CurrentUnlockLevel[0] = 25;
        server.SetReply(1055, "string 0|0\nbyte 0");
        server.SetReply(1054, "double 0"); // the search runs until the boss is asked for below
        server.SetReply(1069, "string 300|40");
        OpenVillage();
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_battle_menu();
        RiskMenu risk = ui.get_current_menu_manager<RiskMenu>();
        StepUntil(() => Singleton<FightManager>.GetInstance().enemyGroup.fightUnits.Count > 0);
        server.SetReply(1054, "double 400");
        server.SetReply(1068, "");
        TapTheBoss(risk);

        StepUntil(() => !Define.is_manual_mode);
        Assert.Equal(26, Game_Data.CurrentUnlockLevel[0]);
        server.SetReply(1046, "int 1\ndouble 3600\nint 400");
        ui.shortcut_mngr.switch_to_submenu("Manor_Menu");
        ui.get_current_menu_manager<Manor_menu_manager>().yutang_enter_OnClick();
        StepUntilAnswered(() => UI_Root_manager.get_current_ui() == Define.UI_submenu.Fish_menu);
    }

    [Fact]
    public void The_texts_the_jobs_name_after_their_table_rows_and_numbers_are_written()
    {
        Scenes.Register();
        Application.LoadLevel(Scenes.FirstScene);
        StepUntil(() => Application.loadedLevelName == "new_game");

        // Each key as its job builds it: fishing, the creel and the shop name each fish of the
        // table; the diamond shop describes packs 0 to 5; a battle log tells of a death or a return.
        List<string> raw = new List<string>();
        Action<Define.string_type, string> look = (type, key) => { if (Language_manager.get_value(type, key) == key) raw.Add(key); };
        foreach (KeyValuePair<int, Fish_Data> fish in Base_Data.fish)
        {
            look(Define.string_type.Ui, "name_fish_" + fish.Key);
            look(Define.string_type.Ui, "name_" + fish.Value.name_key);
            look(Define.string_type.Ui, "des_" + fish.Value.name_key);
        }
        for (int i = 0; i < 6; i++) look(Define.string_type.Ui, "tip_purchase_diamond_des_" + i);
        for (int i = 1; i < 4; i++)
        {
            look(Define.string_type.Skill, "show_text_death_" + i);
            look(Define.string_type.Skill, "show_text_review_" + i);
        }
        look(Define.string_type.Tip, "disable4fishing_gold");
        Assert.Empty(raw);

        // The gods' tip shows the active skill of gods 4 and 8 with no value put in.
        foreach (int god in new[] { 4, 8 })
            Assert.DoesNotContain("{0}", Language_manager.get_value(Define.string_type.Skill, Base_Data.god[god].active_key));
    }
}
