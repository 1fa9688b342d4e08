using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HeroesTests : GameFixture
{
    /// <summary>
    /// The tribe and unlock level are replaced after the village has loaded, so each test's menus
    /// read these values when they open.
    /// </summary>
    public HeroesTests()
    {
        StartGame();
        GameSetting.GameHttpUrl = "http://203.0.113.10:9001/default.ashx";
        OpenVillage();

        Game_Data.tribe = new Tribe { gold = 1000, exp = 1000, faith = 1000 };
        Game_Data.CurrentUnlockLevel[0] = 30;
        foreach (int task in Enum.GetValues(typeof(Define.DaliyTaskType))) Game_Data.daliytask[task] = new DaliyTask { id = task };
        // Every tutorial is finished, as for a player past them.
        foreach (Define.Tutoral_Type type in Enum.GetValues(typeof(Define.Tutoral_Type))) Game_Data.tutor_data[type] = new TutoralSData { step = 100 };
    }

    /// <summary>
    /// Stores a hero through the game's own add_new_hero. Only an army hero gets both battle flags
    /// and a place in the army index.
    /// </summary>
    private static Hero AddHero(int id, int type, int level, bool inArmy)
    {
        Game_Data.add_new_hero(id, type, level);
        Hero hero = Game_Data.heroes[id];
        hero.is_for_battle = hero.is_for_battle_in_plan = inArmy;
        if (inArmy) Game_Data.the_army_hero_index.Add(id);
        return hero;
    }

    // The army menu as the village's shortcut button opens it, and one of its buttons: 0 gallery,
    // 1 formation, 2 heroes, 3 gods, 4 totem merge.
    private void Army(int button)
    {
        // The army menu is entered through the shortcut manager. Click then waits until no request
        // is pending before tapping.
        ui.shortcut_mngr.switch_to_submenu("Army_Menu");
        Click(ui.get_current_menu_manager<Army_menu_manager>().btn_list[button]);
        Step(10);
    }

    /// <summary>
    /// A tap that sends a request clears has_call_back at once. The false check therefore proves
    /// the action went out, and the wait makes sure its reply is handled before the test's asserts.
    /// </summary>
    private void Send(int actionId, string reply, Action send)
    {
        server.SetReply(actionId, reply);
        send();
        Assert.False(Define.has_call_back);
        StepUntil(() => Define.has_call_back);
    }

    /// <summary>
    /// Ten frames let the menu build its rows before a test reads them.
    /// </summary>
    private T Menu<T>(Define.UI_submenu menu)
    {
        T manager = ui.switch_to_submenu_and_get_menu_manager<T>(menu);
        Step(10);
        return manager;
    }

    /// <summary>
    /// Returns the tip pop-up the last tap opened, whose ok_click or no_click answers it.
    /// </summary>
    private Tip_popmenu Tip()
    {
        return ui.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu);
    }

    [Fact]
    public void HeroInformationUpgradesTheHeroPickedInTheHeroesMenu()
    {
        Hero hero = AddHero(7, 2, 1, true);
        Army(2);
        Text title = ui.get_current_menu_manager<Heroes_menu_manager>().title_auto_txt.GetComponent<Text>();
        Assert.Equal(Language_manager.get_value(Define.string_type.Ui, "hero_qianghua_title"), title.text);
        Click(Define.hero_element_container.element_list[0]);
        Hero_information_manager info = ui.get_current_menu_manager<Hero_information_manager>();
        Assert.Equal("lv.1", info.level_txt.text);

        // The reply's 4 becomes the tribe's skill points and the "+4" tip.
        Send(1010, "int 4", info.upgrade_hero);

        Assert.Equal(2, hero.level);
        Assert.Equal("lv.2", info.level_txt.text);
        Assert.Equal(4, Game_Data.tribe.skillpoint);
        Assert.Equal("Skill points +4", GameObject.Find("UI_Root").GetComponentInChildren<Text_tip>().info.text);
        // Going from level 1 to 2 costs 200 gold and 20 exp of the starting 1000.
        Assert.Equal(1000 - 200, Game_Data.tribe.gold);
        Assert.Equal(1000 - 20, Game_Data.tribe.exp);
    }

    [Fact]
    public void HeroInformationShowsOnlyTheLabelsOfTheButtonsItShows()
    {
        AddHero(1, 1, 5, true);
        Army(2);
        Click(Define.hero_element_container.element_list[0]);
        Hero_information_manager info = ui.get_current_menu_manager<Hero_information_manager>();

        // A level 5 type 1 hero shows only the fourth evolve label.
        Assert.Equal(new[] { false, false, false, true }, info.evolve_txt_list.ConvertAll(t => t.gameObject.activeInHierarchy));
        // Each skill level label is shown exactly when its button is, and the next assert makes
        // sure at least one button is hidden, so the pairing is tested both ways.
        Assert.Equal(info.skill_level_list.ConvertAll(b => b.activeSelf), info.skill_level_txt_list.ConvertAll(t => t.gameObject.activeInHierarchy));
        Assert.Contains(false, info.skill_level_list.ConvertAll(b => b.activeSelf));
    }

    [Fact]
    public void UpgradeListLevelsAHeroOfTheArmyAndAddsToThePower()
    {
        Hero hero = AddHero(3, 2, 1, true);
        Hero_upgrade_manager menu = Menu<Hero_upgrade_manager>(Define.UI_submenu.Hero_Upgrade_Menu);
        heroUpgrade_item row = menu.GetComponentInChildren<heroUpgrade_item>();
        int power = Common.get_attack_count(hero);
        // The power text starts out as the plain number from get_attack_count.
        Assert.Equal(power.ToString(), menu.AttackCountText.text);

        // The upgrade button answers through EventTriggerListener rather than MyButton, so the tap
        // is delivered through that listener.
        Send(1010, "int 1", () => EventTriggerListener.Get(row.upgrade_btn).OnPointerClick(null));

        Assert.Equal(2, hero.level);
        Assert.Equal("Lv.2", row.levelText.text);
        // After the upgrade, the power shown is the new attack count formatted by
        // convert_int_to_string.
        Assert.Equal(Common.convert_int_to_string(Common.get_attack_count(hero)), menu.AttackCountText.text);
    }

    [Fact]
    public void FarmersThreeChoicesEvolveIntoTheFirstClassOfEachTreeWithAction1011()
    {
        Hero hero = AddHero(1, 1, 5, true);
        // Sets the reply for the gallery store, because each evolve may bring a class new to the
        // gallery.
        server.SetReply(1108, "");
        Define.Hero_Type[] trees = { Define.Hero_Type.kZhanshi, Define.Hero_Type.kGongjian, Define.Hero_Type.kFashi };
        for (int choice = 0; choice < 3; choice++)
        {
            // Each round turns the hero back into a level 5 farmer, so all three choices start
            // from the same state.
            hero.type = Define.FARMAER_ID;
            hero.level = 5;
            Army(2);
            Click(Define.hero_element_container.element_list[0]);
            ui.get_current_menu_manager<Hero_information_manager>().evolve_hero();
            ui.get_current_menu_manager<FarmerEvolve_menu_manager>().item_OnClick(choice);
            Hero_evolve_manager evolve = ui.get_current_menu_manager<Hero_evolve_manager>();

            Send(1011, "", evolve.evolve_btn_click);

            Assert.Equal(trees[choice], Common.get_hero_type(hero.type));
            Assert.False(Base_Data.creature[hero.type].is_lock);
            Assert.Equal(Language_manager.get_value(Define.string_type.Creature, Base_Data.creature[hero.type].name_key), evolve.name_txt.text);
            // An evolved hero starts again at level 1.
            Assert.Equal(1, hero.level);
        }
        // Bit 1 of the hero gallery, which the gallery test ties to creature type 2, is set after
        // the evolves.
        Assert.NotEqual(0L, Define.hero_gallery & (1L << 1));
    }

    [Fact]
    public void AWarriorAtItsMaxLevelEvolvesIntoTheNextWarriorClassWithAction1011()
    {
        Hero hero = AddHero(1, 2, 5, true);
        Game_Data.warehouse_stock.materials[1] = 2;
        Army(2);
        Click(Define.hero_element_container.element_list[0]);
        Hero_information_manager info = ui.get_current_menu_manager<Hero_information_manager>();
        Assert.True(info.evolve_btn.activeSelf);
        info.evolve_hero();
        Hero_evolve_manager evolve = ui.get_current_menu_manager<Hero_evolve_manager>();
        // The promotion target is the first entry of type 2's evolve list, so the test follows the
        // data tables.
        int next = Base_Data.creature[2].evolve_to[0];
        Click(evolve.ItemList.Find(b => b.GetComponent<ZhuanzhiButtonItem>().index == next));
        // With two of material 1 the accept button is not blocked.
        Assert.False(evolve.btn_accept_block.activeSelf);
        server.SetReply(1108, "");

        Send(1011, "", evolve.evolve_btn_click);

        Assert.Equal(next, hero.type);
        Assert.Equal(Define.Hero_Type.kZhanshi, Common.get_hero_type(hero.type));
        // The gold cost comes from the target class's evolve_cost, and both of material 1 are used
        // up.
        Assert.Equal(1000 - Base_Data.creature[next].evolve_cost.gold, Game_Data.tribe.gold);
        Assert.Equal(0, Game_Data.warehouse_stock.materials[1]);
    }

    [Fact]
    public void PressingEvolveAgainWhileThePromotionIsSentPromotesAndChargesOnce()
    {
        Hero hero = AddHero(1, 2, 5, true);
        Game_Data.warehouse_stock.materials[1] = 4;
        Army(2);
        Click(Define.hero_element_container.element_list[0]);
        ui.get_current_menu_manager<Hero_information_manager>().evolve_hero();
        Hero_evolve_manager evolve = ui.get_current_menu_manager<Hero_evolve_manager>();
        int next = Base_Data.creature[2].evolve_to[0];
        Click(evolve.ItemList.Find(b => b.GetComponent<ZhuanzhiButtonItem>().index == next));
        // The new class is already in the gallery, so the reply sends nothing more.
        Define.hero_gallery |= 1L << (next - 1);

        // Both presses come in the same frame. The second one comes while the first request is
        // still pending.
        Send(1011, "", () => { evolve.evolve_btn_click(); evolve.evolve_btn_click(); });
        // Time for a press left waiting to go out.
        Step(5);
        StepUntilAnswered(() => true);

        Assert.Equal(next, hero.type);
        Assert.Equal(1000 - Base_Data.creature[next].evolve_cost.gold, Game_Data.tribe.gold);
        // The 4 of material 1 fall to 2, which is one promotion's cost, so only one press was
        // charged.
        Assert.Equal(2, Game_Data.warehouse_stock.materials[1]);
    }

    [Fact]
    public void DismissingMarkedHeroesRemovesThemAndPaysTheirReward()
    {
        AddHero(1, 2, 1, true);
        AddHero(2, 2, 3, false);
        Hero_delet_menu_manager menu = Menu<Hero_delet_menu_manager>(Define.UI_submenu.heroes_delet_menu);
        // Both heroes are tapped, but the remaining keys and the single paid row show that only
        // hero 2, which is outside the army, is dismissed.
        Click(Define.hero_element_container.element_list[0]);
        Click(Define.hero_element_container.element_list[1]);
        menu.apply_format_and_back_to_heroes_menu();

        Send(1063, "", Tip().ok_click);
        Step(60);

        // The Step(60) before this gives the menus time to settle after the reply; the keys are
        // then read in stored order.
        Assert.Equal(new[] { 1 }, Game_Data.heroes.Keys);
        // A rank 2 hero of level 3 is paid from row 50 + 10 + 3.
        Assert.Equal(1000 + Base_Data.dismisseHeroData[63].gold, Game_Data.tribe.gold);
    }

    [Fact]
    public void AHeroMarkedBeforeLeavingTheDismissMenuIsNotDismissedWithTheNextOnes()
    {
        AddHero(1, 2, 1, true);
        AddHero(2, 2, 3, false);
        AddHero(3, 2, 2, false);
        Hero_delet_menu_manager menu = Menu<Hero_delet_menu_manager>(Define.UI_submenu.heroes_delet_menu);
        // Hero 2 is marked, then the menu is left, so that mark must be dropped when the menu
        // reopens.
        Click(Define.hero_element_container.element_list[1]);
        menu.back_to_higher_menu();
        menu = Menu<Hero_delet_menu_manager>(Define.UI_submenu.heroes_delet_menu);
        Click(Define.hero_element_container.element_list[2]);
        menu.apply_format_and_back_to_heroes_menu();

        Send(1063, "", Tip().ok_click);
        Step(60);

        // Only hero 3 is removed. The payment row comes from its level 2.
        Assert.Equal(new[] { 1, 2 }, Game_Data.heroes.Keys);
        // A rank 2 hero of level 2 is paid from row 50 + 10 + 2.
        Assert.Equal(1000 + Base_Data.dismisseHeroData[62].gold, Game_Data.tribe.gold);
    }

    [Fact]
    public void DismissingARank3HeroConfirmsItsRewardAndSendsAction1063()
    {
        AddHero(4, 3, 2, false);
        Army(2);
        Click(Define.hero_element_container.element_list[0]);
        ui.get_current_menu_manager<Hero_information_manager>().dismiss_hero();
        // A Berserker (rank 3) of level 2 is paid from row 100 + 10 + 2.
        Assert.EndsWith(Common.convert_int_to_string(Base_Data.dismisseHeroData[112].exp), Tip().info.text);

        Send(1063, "", Tip().ok_click);

        // The reply removes hero 4 and pays the gold of the same table row whose exp the tip
        // showed.
        Assert.False(Game_Data.heroes.ContainsKey(4));
        Assert.Equal(1000 + Base_Data.dismisseHeroData[112].gold, Game_Data.tribe.gold);
    }

    [Fact]
    public void FormationAddsAPickedHeroToTheArmyWithAction1008()
    {
        AddHero(1, 2, 1, true);
        AddHero(2, 3, 1, false);
        Army(1);
        Heros_Format_Menu menu = ui.get_current_menu_manager<Heros_Format_Menu>();
        Click(Define.hero_element_container.element_list[1]);
        // The count reads 2 of 6 slots: the army hero plus the one just picked.
        Assert.Equal("2/6", menu.count_text.text);

        Send(1008, "", menu.apply_format_and_back_to_heroes_menu);

        // The picked hero joins the army index after the one already in it, and its battle flag is
        // set.
        Assert.Equal(new[] { 1, 2 }, Game_Data.the_army_hero_index);
        Assert.True(Game_Data.heroes[2].is_for_battle);
    }

    [Fact]
    public void SkillUpgradeLearnsTheFirstSkillForOnePoint()
    {
        Hero hero = AddHero(1, 2, 1, true);
        Game_Data.tribe.skillpoint = 3;
        skill_upgread_item row = SkillMenu().mItemList[0].GetComponent<skill_upgread_item>();

        Send(1062, "", () => Click(row.buttonObj));

        // Learning the skill takes it from level 0 to 1 and costs one of the 3 points.
        Assert.Equal(1, hero.skill_level[0]);
        Assert.Equal(2, Game_Data.tribe.skillpoint);
        Assert.Equal("Lv.1", row.cdText.text);
        Assert.Equal("Next: Lv.2", row.costText.text);
    }

    // The skill menu as the first skill button of the army's first hero opens it.
    private Skill_Upgread_menu_manager SkillMenu()
    {
        Army(2);
        Click(Define.hero_element_container.element_list[0]);
        ui.get_current_menu_manager<Hero_information_manager>().skill_btn_click(0);
        return ui.get_current_menu_manager<Skill_Upgread_menu_manager>();
    }

    [Fact]
    public void UpgradingASkillPastLevelFiveShowsLevelSixWithNoTimeoutWarning()
    {
        // Skill_Data describes the first five levels of a skill; it goes up to level 10.
        Hero hero = AddHero(1, 2, 1, true);
        hero.skill_level[0] = 5;
        Game_Data.tribe.skillpoint = 6;
        skill_upgread_item row = SkillMenu().mItemList[0].GetComponent<skill_upgread_item>();

        Send(1062, "", () => Click(row.buttonObj));

        // Answered at once, not freed by the request timeout and its warning.
        Assert.Null(WarningManager.getInstance().current);
        Assert.Equal(6, hero.skill_level[0]);
        // Going from level 5 to 6 costs all 6 points.
        Assert.Equal(0, Game_Data.tribe.skillpoint);
        Assert.Equal("Lv.6", row.cdText.text);
        Assert.Equal("Next: Lv.7", row.costText.text);
    }

    [Fact]
    public void ASkillThePointsLeftNoLongerPayForIsGreyedAndSendsNoUpgrade()
    {
        Hero hero = AddHero(1, 2, 1, true);
        hero.skill_level[0] = 1;
        hero.skill_level[1] = 1;
        Game_Data.tribe.skillpoint = 3;
        Skill_Upgread_menu_manager menu = SkillMenu();
        skill_upgread_item first = menu.mItemList[0].GetComponent<skill_upgread_item>();
        skill_upgread_item second = menu.mItemList[1].GetComponent<skill_upgread_item>();
        // Going from level 1 to 2 costs 2 points, which leaves 1.
        Send(1062, "", () => Click(first.buttonObj));
        Assert.Equal(1, Game_Data.tribe.skillpoint);
        // With 1 point left, the second skill's level 1 to 2 step cannot be paid, so its mask
        // shows.
        Assert.True(second.mask.activeSelf);

        // Tapped even though greyed. The asserts below check that nothing was sent and nothing
        // changed.
        Click(second.buttonObj);
        StepUntilAnswered(() => true);

        Assert.Equal(1, hero.skill_level[1]);
        Assert.Equal(1, Game_Data.tribe.skillpoint);
    }

    [Fact]
    public void TalentChangeAddsTheServersTalentForOneItem()
    {
        Hero hero = AddHero(1, 2, 1, true);
        // Each talent change uses one of item 6, so the 2 in stock fall to 1.
        Game_Data.warehouse_stock.items[6] = 2;
        Army(2);
        Click(Define.hero_element_container.element_list[0]);
        ui.get_current_menu_manager<Hero_information_manager>().talent_onclick();
        Talent_popmenu_manager talent = ui.open_popmenu_and_get_manager<Talent_popmenu_manager>(Define.UI_popmenu.Talent_Popmenu);
        talent.talent_change(0);

        Send(1098, "int 2", Tip().ok_click);

        // The talent the reply names, 2, becomes the hero's only talent.
        Assert.Equal(new[] { 2 }, hero.talents);
        Assert.Equal(1, Game_Data.warehouse_stock.items[6]);
        Assert.True(talent.talent_btn_img[0].gameObject.activeSelf);
    }

    [Fact]
    public void PickingAHeroForAFishFoodItemAddsFiveMeals()
    {
        Hero hero = AddHero(1, 2, 1, true);
        // One fish food item, which feeding uses up.
        Game_Data.warehouse_stock.items[4] = 1;
        Select_heroe_menu_manager select = ui.open_popmenu_and_get_manager<Select_heroe_menu_manager>(Define.UI_popmenu.Select_hero_Popmenu);
        select.init();
        Step(10);

        Send(1101, "", () => Click(Define.hero_element_container.element_list[0]));

        // Picking the hero sends the request, and the item adds 5 meals to a hero that had none.
        Assert.Equal(5, hero.eate_fish_count);
        Assert.Equal(0, Game_Data.warehouse_stock.items[4]);
        Assert.False(ui.has_popmenu_active());
    }

    [Fact]
    public void FishFromTheCreelIsFedToThePickedHero()
    {
        Hero hero = AddHero(1, 2, 1, true);
        // One meal is left, which feeding a fish from the creel uses.
        hero.eate_fish_count = 1;
        Game_Data.warehouse_stock.fishes[2] = 2;
        Menu<Creel_menu_manager>(Define.UI_submenu.Creel_menu).Fish_Use_OnClick();
        Step(10);
        Click(Define.hero_element_container.element_list[0]);
        Hero_UseFish_popmenu feed = ui.open_popmenu_and_get_manager<Hero_UseFish_popmenu>(Define.UI_popmenu.Hero_UseFish_popmenu);

        Send(1056, "", feed.sure_btn_click);

        Assert.Equal(0, hero.eate_fish_count);
        Assert.Equal(1, Game_Data.warehouse_stock.fishes[2]);
        // A hero with no earlier bonus ends with exactly fish 2's hit point bonus.
        Assert.Equal(Base_Data.fish[2].attribute_bouns[Define.Attribute_type.Hit_Point], hero.attribute_bouns[Define.Attribute_type.Hit_Point]);
    }

    [Fact]
    public void FeedingAFishAddsItsBonusToTheHero()
    {
        Hero hero = AddHero(1, 2, 1, true);
        // Two meals are left, and feeding uses one of them along with one of fish 2.
        hero.eate_fish_count = 2;
        Game_Data.warehouse_stock.fishes[2] = 3;
        Army(2);
        Click(Define.hero_element_container.element_list[0]);
        ui.get_current_menu_manager<Hero_information_manager>().use_fish_OnClick();
        EatFish_menu_manager menu = ui.get_current_menu_manager<EatFish_menu_manager>();

        Send(1056, "", menu.Fish_Use_OnClick);

        Assert.Equal(1, hero.eate_fish_count);
        Assert.Equal(2, Game_Data.warehouse_stock.fishes[2]);
        Assert.Equal(Base_Data.fish[2].attribute_bouns[Define.Attribute_type.Hit_Point], hero.attribute_bouns[Define.Attribute_type.Hit_Point]);
    }

    [Fact]
    public void GalleryOpensTheUnlockedHerosPage()
    {
        // Unlocks only bit 1. Gallery cell 1 then opens creature 2's page.
        Define.hero_gallery = 1L << 1;
        Army(0);
        Gallery_element cell = ui.GetComponentsInChildren<Gallery_element>(true)[1];
        Click(cell.gameObject);

        Gallery_Creature_popmenu_manager page = ui.GetComponentInChildren<Gallery_Creature_popmenu_manager>();
        Assert.Equal(Language_manager.get_value(Define.string_type.Creature, Base_Data.creature[2].name_key), page.title_txt.text);

        // God gallery bit 2 unlocks cell 2, which shows the name under the key god_name_3.
        Define.god_gallery = 1L << 2;
        page.back_onclick();
        ui.GetComponentInChildren<Gallery_menu_manager>().switch_to_god();
        Click(ui.GetComponentsInChildren<Gallery_element>(true)[2].gameObject);
        Assert.Equal(Language_manager.get_value(Define.string_type.Ui, "god_name_3"), ui.GetComponentInChildren<Gallery_God_popmenu_manager>().title_txt.text);
    }

    /// <summary>
    /// Builds gods 1 to 3 at level 1, equips the given types in slot order and opens the gods menu.
    /// It returns the first slot's item.
    /// </summary>
    private god_item GodsMenuWithGods(params int[] equipped)
    {
        Game_Data.gods.Clear();
        for (int i = 1; i <= 3; i++) Game_Data.gods[i] = new God(0, 0) { type = i, level = 1 };
        Game_Data.current_gods = new List<int>(equipped);
        Define.enable_gods = new List<int> { 1, 2, 3 };
        // Rebuilds the god list from the data above, before the menu reads it.
        Game_Data.reset_god_list();
        Army(3);
        return ui.get_current_menu_manager<Gods_menu_manager>().UseGodList[0].GetComponent<god_item>();
    }

    [Fact]
    public void GodLevelsUpForFaithWithActions10151And1015()
    {
        god_item slot = GodsMenuWithGods(1, 0, 0);
        server.SetReply(1015, "");

        // Send waits on action 10151. Action 1015, sent with it, gets its reply set beforehand.
        Send(10151, "", () => slot.btn_pressed(slot.ZhuruButton.gameObject));

        Assert.Equal(2, Game_Data.gods[1].level);
        // Reaching level 2 costs the faith in god_upgerade row 2.
        Assert.Equal(1000 - Base_Data.god_upgerade[2].faith, Game_Data.tribe.faith);
        Assert.Equal("Lv.2", slot.level.text);
    }

    [Fact]
    public void ChangingAGodReplacesTheSlotWithAction1016()
    {
        god_item slot = GodsMenuWithGods(1, 0, 0);
        god_pop_item other = ui.GetComponentInChildren<god_pop_item>();
        Click(other.button);
        Click(other.SelectButton.gameObject);
        slot.GodButton.onClick.Invoke();
        Change_god_popmenu change = ui.open_popmenu_and_get_manager<Change_god_popmenu>(Define.UI_popmenu.Change_God_Popmenu);

        Send(1016, "", change.change);

        // The picked god replaces slot 0, and the empty slots stay 0.
        Assert.Equal(new[] { other.getId(), 0, 0 }, Game_Data.current_gods);
        Assert.Equal(other.getId(), slot.getId());
        Assert.False(ui.has_popmenu_active());
    }

    // A new hero with two totems 1 in stock: its first totem slot, totem 1 picked and equip tapped,
    // which opens the gold cost tip.
    private Hero AskToEquipTotem1OnANewHero()
    {
        // One totem 1 is equipped, so the second one checks that only one leaves the stock.
        Hero hero = AddHero(1, 2, 1, true);
        Game_Data.warehouse_stock.totems[1] = 2;
        Army(2);
        Click(Define.hero_element_container.element_list[0]);
        ui.get_current_menu_manager<Hero_information_manager>().totem_btn_click(0);
        Step(60);
        totem_equip_menu_manager menu = ui.get_current_menu_manager<totem_equip_menu_manager>();
        Click(Array.Find(menu.GetComponentsInChildren<totem_item>(), t => t.id == 1).gameObject);
        menu.equp_click();
        return hero;
    }

    [Fact]
    public void TotemIsEquippedOnTheHerosSlotForGold()
    {
        Hero hero = AskToEquipTotem1OnANewHero();

        // Confirming the tip sends the request, and the reply places totem 1 in the hero's first
        // slot.
        Send(1012, "", Tip().ok_click);

        Assert.Equal(1, hero.totem_list[0].type);
        Assert.Equal(1, Game_Data.warehouse_stock.totems[1]);
        // Equipping costs 100 of the starting 1000 gold.
        Assert.Equal(1000 - 100, Game_Data.tribe.gold);
    }

    [Fact]
    public void TheTotemsCostTipClosesOnlyThroughItsButtons()
    {
        AskToEquipTotem1OnANewHero();

        // Closing the pop-up directly leaves it open.
        Tip().close_pop_menu();
        Assert.True(ui.has_popmenu_active());
        // Refusing closes the tip, and the totem stays in stock with the gold unspent.
        Tip().no_click();

        Assert.False(ui.has_popmenu_active());
        Assert.Equal(2, Game_Data.warehouse_stock.totems[1]);
        Assert.Equal(1000, Game_Data.tribe.gold);
    }

    [Fact]
    public void ThreeTotemsMergeIntoTheServersTotemWithAction1020()
    {
        Game_Data.warehouse_stock.totems[1] = 3;
        Army(4);
        totem_hecheng_menu_manager menu = ui.get_current_menu_manager<totem_hecheng_menu_manager>();
        for (int i = 0; i < 3; i++) menu.putin_onclick();
        menu.hecheng();
        totem_hecheng_popmenu_manager confirm = ui.open_popmenu_and_get_manager<totem_hecheng_popmenu_manager>(Define.UI_popmenu.totem_hecheng_popmenu);

        Send(1020, "int 13\nstring", confirm.sure);

        Assert.Equal(0, Game_Data.warehouse_stock.totems[1]);
        Assert.Equal(1, Game_Data.warehouse_stock.totems[13]);
    }

    [Fact]
    public void ForgeTurnsThreeTotemsOfTheLastClassIntoOneOfTheNextLevel()
    {
        // Three of totem 12 go in. No reply is set and nothing is awaited, so the forge is checked
        // right after the call.
        Game_Data.warehouse_stock.totems[12] = 3;
        Totem_menu_manager menu = Menu<Totem_menu_manager>(Define.UI_submenu.Totem_Menu);
        for (int i = 0; i < 3; i++) Click(Define.item_element_container.element_list[0]);
        menu.accept_and_begin_to_forge();

        Assert.Equal(0, Game_Data.warehouse_stock.totems[12]);
        Assert.Equal(1, Game_Data.warehouse_stock.totems[24]);
    }

    [Fact]
    public void FaithMenuOpensOnItsFirstTabAndGoesBackToTheVillage()
    {
        // The menu opens with its first tab lit and the second dark.
        Xinyang_menu_manager menu = Menu<Xinyang_menu_manager>(Define.UI_submenu.Xinyang_menu);
        Assert.True(menu.top_togo_light_list[0].activeSelf);
        Assert.False(menu.top_togo_light_list[1].activeSelf);

        menu.back();

        // Going back lands on the village's Op_Menu.
        Assert.Equal(Define.UI_submenu.Op_Menu, UI_Root_manager.get_current_ui());
    }
}
