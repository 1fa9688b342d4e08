using System;
using UnityEngine;
using Xunit;

public class FarmTests : GameFixture
{
    public FarmTests()
    {
        StartGame();
        GameSetting.GameHttpUrl = "http://203.0.113.10:9002/default.ashx";
        // A player past the tutorials, with every farm menu unlocked and six fields, two open.
        foreach (Define.Tutoral_Type type in Enum.GetValues(typeof(Define.Tutoral_Type)))
            Game_Data.tutor_data[type] = new TutoralSData { step = 99 };
        // Each daily task kind gets an entry keyed by its enum value, so a test such as the
        // harvest one can read its count afterwards without first creating the entry.
        foreach (Define.DaliyTaskType type in Enum.GetValues(typeof(Define.DaliyTaskType)))
            Game_Data.daliytask[(int)type] = new DaliyTask { id = (int)type };
        // 26 is the unlock level that DataTests' 5-5 boss win reaches, the point at which that
        // test finds fishing open.
        Game_Data.CurrentUnlockLevel[0] = 26;
        // The starting gold is the base of the sums below: a harvest's 100 gives 1100, the offline
        // reward's 300 gives 1300, a paid fishing round of 400 leaves 600, two sold carp give 1020
        // and a treasure stone's 250 gives 1250.
        Game_Data.tribe = new Tribe { gold = 1000, diamond = 100 };
        // Fields 0 and 1 start in kSeed and fields 2 to 5 start in kLocked; the sowing test uses
        // field 1 and checks that field 0 is left unchanged.
        for (int i = 0; i < 6; i++)
            Game_Data.fields.Add(new Field { state = i < 2 ? Define.Field_state.kSeed : Define.Field_state.kLocked });
        // The fields stay these: the manor's land list (1029) gets no reply.
        server.SetReply(1029, null);
    }

    private T Menu<T>()
    {
        // Tests fetch the manager again after each switch, because the current submenu changes.
        return ui.get_current_menu_manager<T>();
    }

    // The pop-up on top; asking for it again hands back its manager.
    private T Popup<T>(Define.UI_popmenu popmenu)
    {
        // Checks which pop-up is on top before fetching its manager, so a test fails on the wrong
        // pop-up instead of opening the expected one itself.
        Assert.Equal(popmenu, UI_Root_manager.get_current_popmenu());
        return ui.open_popmenu_and_get_manager<T>(popmenu);
    }

    private field_item FieldRow(int index)
    {
        // One row per entry of Game_Data.fields: the sowing test counts six children, in the same
        // order as the fields.
        return Menu<Field_menu_manager>().elastic_container_obj.transform.GetChild(index).GetComponent<field_item>();
    }

    [Fact]
    public void ManorOpensTheFieldAndASeedFromTheBagIsSown()
    {
        // Two seeds of 501 are in the bag, so after one is sown the stock reads 1 and is not
        // removed.
        Game_Data.warehouse_stock.items[501] = 2;
        // An empty answer to the sow request is enough for the field to change state.
        server.SetReply(1027, "");
        OpenVillage();

        ui.shortcut_mngr.switch_to_submenu("Manor_Menu");
        Menu<Manor_menu_manager>().field_enter_OnClick();
        Assert.Equal(6, Menu<Field_menu_manager>().elastic_container_obj.transform.childCount);
        // Tapping the row of the open field 1 brings up the seed bag, and select sows from it.
        FieldRow(1).onClickCallBack();
        Popup<Seed_bag_popmenu_manager>(Define.UI_popmenu.seed_bag_popmenu).select();
        StepUntilAnswered(() => Game_Data.fields[1].state == Define.Field_state.kSpeedUp);

        Assert.Equal(501, Game_Data.fields[1].seed_id);
        Assert.Equal(1, Game_Data.warehouse_stock.items[501]);
        Assert.Equal("Speed up", FieldRow(1).buttonName.text);
        Assert.Equal(Define.Field_state.kSeed, Game_Data.fields[0].state);
    }

    [Fact]
    public void ARipeFieldIsHarvestedAndItsRewardsPopIntoTheStock()
    {
        // harvest_time is now, so the menu finds the field ripe as soon as it checks.
        Game_Data.fields[0] = new Field { state = Define.Field_state.kSpeedUp, seed_id = 503, harvest_time = DateTime.Now, need_growing_time = TimeSpan.FromHours(4) };
        // The asserts read this reward as 100 gold, two of item 501 and one of totem 5.
        server.SetReply(1028, "string 1_100|3_501_2|4_5");
        OpenVillage();

        ui.switch_to_submenu(Define.UI_submenu.Field_Menu, false, true);
        StepUntilAnswered(() => Game_Data.fields[0].state == Define.Field_state.kHarvest);
        FieldRow(0).onClickCallBack();
        HarvestAnim_manager screen = Menu<Field_menu_manager>().harvest_manager;
        StepUntilAnswered(() => screen.gameObject.activeSelf);
        // The field is back to kSeed as soon as the harvest screen shows; the gold and stock are
        // checked only after the screen is dismissed.
        Assert.Equal(Define.Field_state.kSeed, Game_Data.fields[0].state);
        screen.fanshu_onclik();
        // Forty frames let the reward animation run before the background tap closes the screen.
        Step(40);
        screen.bg_onclick();

        Assert.False(screen.gameObject.activeSelf);
        Assert.Equal(1100, Game_Data.tribe.gold);
        Assert.Equal(2, Game_Data.warehouse_stock.items[501]);
        Assert.Equal(1, Game_Data.warehouse_stock.totems[5]);
        Assert.Equal(1, Game_Data.daliytask[(int)Define.DaliyTaskType.kHarvest].count);
    }

    [Fact]
    public void TheRiverGodTakesATasksMaterialsForItsFish()
    {
        // The stock covers the first task; after the exchange, 20 becomes 15 and 10 becomes 7.
        Game_Data.warehouse_stock.materials[1] = 20;
        Game_Data.warehouse_stock.materials[2] = 10;
        // The list reply is a leading int and byte, then the count of three followed by three task
        // records.
        server.SetReply(1042, "int 1\nbyte 0\nint 3\n" + RiverTask(1, 1, 1) + RiverTask(2, 2, 2) + RiverTask(3, 3, 1));
        // The exchange answer gives two of fish 2, which the wait below looks for.
        server.SetReply(1043, "string 2_2");
        OpenVillage();

        ui.shortcut_mngr.switch_to_submenu("Manor_Menu");
        Menu<Manor_menu_manager>().yutang_visit_OnClick();
        StepUntilAnswered(() => UI_Root_manager.get_current_ui() == Define.UI_submenu.Rivergod_menu);
        Rivergod_menu_manager river = Menu<Rivergod_menu_manager>();
        // Before any tap, item 0 shows no mask while item 1 does.
        Assert.False(river.item_list[0].mask.activeSelf);
        Assert.True(river.item_list[1].mask.activeSelf);
        river.item_btn_click(0);
        StepUntilAnswered(() => Game_Data.warehouse_stock.fishes[2] == 2);
        // Two more frames let the menu mark item 0 with its okObj after the answer is in.
        Step(2);

        Assert.Equal(15, Game_Data.warehouse_stock.materials[1]);
        Assert.Equal(7, Game_Data.warehouse_stock.materials[2]);
        Assert.True(Game_Data.river_data[1].isRewwarded);
        Assert.True(river.item_list[0].okObj.activeSelf);
    }

    private static string RiverTask(int id, int table, int task)
    {
        // One task record in the reply format: begin, then id, table and task as ints, a byte 0
        // and end, each on its own line.
        return "begin\nint " + id + "\nint " + table + "\nint " + task + "\nbyte 0\nend\n";
    }

    [Fact]
    public void TheOfflineRewardIsCreditedWhenTheVillageOpens()
    {
        Game_Data.add_new_hero(1, 2, 1);
        Game_Data.the_army_hero_index.Add(1);
        // 1565 minutes is 26 h 5 m, shown as "1d2h5m". The rest gives 300 gold, 50 exp and 4 of
        // material 1, which the pop-up shows as "x4".
        server.SetReply(1064, "int 1565\nstring 300|50|2_1-4");
        OpenVillage();

        // The offline summary comes up as a pop-up once the village has opened and the reply is
        // in.
        StepUntilAnswered(() => ui.has_popmenu_active());
        Lixian_pop_menu_manager summary = Popup<Lixian_pop_menu_manager>(Define.UI_popmenu.lixian_popmenu);
        Assert.Equal("1d2h5m", summary.timeText.text);
        Assert.Equal("x4", summary.itemText.text);
        Assert.Equal(1300, Game_Data.tribe.gold);
        Assert.Equal(50, Game_Data.tribe.exp);
        Assert.Equal(4, Game_Data.warehouse_stock.materials[1]);
    }

    [Fact]
    public void FishingChargesGoldOnlyOnceTheFreeTriesAreUsed()
    {
        // One free try left (freeText "1") and a fee of 400 for each paid round.
        server.SetReply(1046, "int 1\ndouble 3600\nint 400");
        // Each round's catch is fish 3, so the stock counts 1, then 2.
        server.SetReply(1045, "int 3");
        OpenVillage();
        ui.shortcut_mngr.switch_to_submenu("Manor_Menu");
        Menu<Manor_menu_manager>().yutang_enter_OnClick();
        StepUntilAnswered(() => UI_Root_manager.get_current_ui() == Define.UI_submenu.Fish_menu);
        Fish_menu_mamager fishing = Menu<Fish_menu_mamager>();
        Assert.Equal("1", fishing.freeText.text);

        // The last free try: the catch (what the fishing game reports) costs nothing.
        fishing.start_btn_click();
        // get_fish_succ stands in for the end of the fishing mini-game.
        fishing.get_fish_succ();
        StepUntilAnswered(() => Game_Data.warehouse_stock.fishes[3] == 1);
        Assert.Equal(1000, Game_Data.tribe.gold);
        Tip_popmenu caught = Popup<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu);
        Assert.Equal("Reward", caught.title.text);
        // The reply is changed to no free tries before ok_click. The menu asks again after the
        // reward, and the next round shows the gold panel and is charged.
        server.SetReply(1046, "int 0\ndouble 3600\nint 400");
        caught.ok_click();
        StepUntilAnswered(() => fishing.goldTextPanal.activeSelf);

        fishing.start_btn_click();
        fishing.get_fish_succ();
        StepUntilAnswered(() => Game_Data.warehouse_stock.fishes[3] == 2);
        // The second catch costs the fee: 1000 − 400 = 600.
        Assert.Equal(600, Game_Data.tribe.gold);
    }

    [Fact]
    public void AFishingRoundLeftAloneEndsWithTheFishBitingAndGettingAway()
    {
        server.SetReply(1046, "int 1\ndouble 3600\nint 400");
        OpenVillage();
        ui.switch_to_submenu(Define.UI_submenu.Fish_menu, false, true);
        StepUntilAnswered(() => Menu<Fish_menu_mamager>() != null);
        Fish_menu_mamager fishing = Menu<Fish_menu_mamager>();

        fishing.start_btn_click();
        // The round is never ended by get_fish_succ. Stepping continues until FinshingState drops
        // (StepUntil waits at most 30 seconds), after which the fish layer is hidden.
        StepUntil(() => !Define.FinshingState);

        Assert.False(fishing.fishLayer.activeSelf);
    }

    [Fact]
    public void FishSoldFromTheCreelLeaveTheStockOnce()
    {
        Game_Data.warehouse_stock.fishes[1] = 5;
        server.SetReply(1105, "");
        OpenVillage();
        ui.switch_to_submenu(Define.UI_submenu.Fish_menu, false, true);
        Menu<Fish_menu_mamager>().switch_to_creel_menu();
        // Two frames let the creel fill its list before its text is read.
        Step(2);
        Creel_menu_manager creel = Menu<Creel_menu_manager>();
        Assert.Equal("Carp x5", creel.nameText.text);

        creel.Rubbish_Sell_OnClick();
        Warehouse_item_popmenu sale = Popup<Warehouse_item_popmenu>(Define.UI_popmenu.Warehouse_Item_Popmenu);
        // One add raises the sale count to two, so five carp become three and the gold goes from
        // 1000 to 1020, 10 each.
        sale.add_btn();
        sale.open_sell_item_menu();
        StepUntilAnswered(() => !ui.has_popmenu_active());
        // The frames let the creel redraw its text after the pop-up closes.
        Step(25);

        Assert.Equal(3, Game_Data.warehouse_stock.fishes[1]);
        Assert.Equal("Carp x3", creel.nameText.text);
        Assert.Equal(1020, Game_Data.tribe.gold);
    }

    // The village's bag, open on its items tab.
    private BagMenu BagItems()
    {
        // Callers set the stock before calling this, because the bag reads it when the village
        // opens.
        OpenVillage();
        ui.switch_to_submenu(Define.UI_submenu.Bag_menu);
        BagMenu bag = Menu<BagMenu>();
        bag.tag_switch_to_item();
        return bag;
    }

    [Fact]
    public void ATreasureStoneUsedFromTheBagGivesItsGold()
    {
        Game_Data.warehouse_stock.items[7] = 2;
        server.SetReply(1095, "int 250");
        BagMenu bag = BagItems();
        // The bag's first item is the stone, so use_btn_click uses it.
        Assert.Equal("Small Treasure Stonex2", bag.item_nameText.text);

        bag.use_btn_click();
        // One stone used leaves one; its 250 gold, from the reply, gives 1250.
        StepUntilAnswered(() => Game_Data.warehouse_stock.items[7] == 1);
        Step(25);
        Assert.Equal(1250, Game_Data.tribe.gold);
    }

    [Fact]
    public void TheBagsSkillScrollGivesASkillPointAndLeavesTheDoubleCharm()
    {
        Game_Data.warehouse_stock.items[15] = 1;
        Game_Data.warehouse_stock.items[19] = 1;
        server.SetReply(1096, "");
        BagMenu bag = BagItems();
        Assert.Equal("Small Skill Scrollx1", bag.item_nameText.text);
        // Use is open for the scroll: its mask is off.
        Assert.False(bag.UseBtnMaskObj.activeSelf);

        bag.use_btn_click();
        StepUntilAnswered(() => Game_Data.warehouse_stock.items[15] == 0);
        Step(2);
        Assert.Equal(1, Game_Data.tribe.skillpoint);
        // After the scroll is used up, the bag shows the charm (item 19), still one, and
        // skillpoint is 1.
        Assert.Equal("Great Double Charmx1", bag.item_nameText.text);
    }

    [Fact]
    public void TheStorageShowsAMaterialWithoutSaleAndTheBagStillOffersIt()
    {
        Game_Data.warehouse_stock.materials[2] = 3;
        OpenVillage();
        ui.switch_to_submenu(Define.UI_submenu.Resources_Menu);
        Step(2);
        // With material 2 as the only stock, the first storage element is that material.
        GameObject first = Define.item_element_container.element_list[0];
        Assert.Equal(2, first.GetComponent<Scroll_list_element_Item>().get_item_index());
        MyButton.Get(first).onClick(first);
        Warehouse_item_popmenu popup = Popup<Warehouse_item_popmenu>(Define.UI_popmenu.Warehouse_Item_Popmenu);
        // From the storage, the material's pop-up hides selBtn; from the bag, the same material
        // shows it.
        Assert.False(popup.selBtn.activeSelf);
        popup.close_pop_menu();

        ui.switch_to_submenu(Define.UI_submenu.Bag_menu);
        Menu<BagMenu>().use_btn_click();
        Assert.True(Popup<Warehouse_item_popmenu>(Define.UI_popmenu.Warehouse_Item_Popmenu).selBtn.activeSelf);
    }
}
