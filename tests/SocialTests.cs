using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests : IDisposable
{
    private readonly ServerStandIn server = new ServerStandIn();
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "social-tests-" + Guid.NewGuid().ToString("N"));
    private UI_Root_manager ui;
    private Tribe tribe;
    private Stock stock;
    private Dictionary<Define.Tutoral_Type, TutoralSData> tutorials;
    private int unlocked;

    public SocialTests()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Host.Reset();
        PlayerPrefs.DeleteAll();
        server.LoadReplies(ServerStandIn.DefaultRepliesFolder);
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        Define.has_call_back = true;

        // new_game: tables, texts, icons and music load, then the game info reply leads on to login.
        GameObject xxx = Host.CreateSceneObject("XXX");
        UnityEngine.Object.DontDestroyOnLoad(xxx);
        Base_Data.base_data.init();
        Language_manager.language_data.init();
        if ((object)Singleton<ResourcesManager>.GetInstance() == null)
        {
            ResourcesManager resources = xxx.AddComponent<ResourcesManager>();
            resources.SetInstance(resources);
            resources.Init();
        }
        Host.CreateSceneObject("Audio_manager", typeof(Audio_manager));
        Host.CreateSceneObject("UI_Root", typeof(Root_Page));
        Preload preload = Host.CreateSceneObject("Preload", typeof(Preload)).GetComponent<Preload>();
        preload.hero_icon_size = preload.item_size = preload.fish_size = preload.skill_size = preload.hero_small_size
            = preload.boss_icon_size = preload.seed_icon_size = preload.hero_gallery_icon_size = new Vector2(128, 128);
        preload.material_size = new Vector2(56, 56);
        preload.totem_size = new Vector2(120, 120);
        preload.mood_icon_size = preload.god_gallery_icon_size = preload.boss_gallery_icon_size = new Vector2(256, 256);
        Host.RegisterScene("login", () => { });
        StepUntil(() => Application.loadedLevelName == "login" && Base_Data.diamondshopData.Count > 0);

        // A signed-in player past the tutorials, with the shop unlocked.
        tribe = Game_Data.tribe;
        stock = Game_Data.warehouse_stock;
        tutorials = Game_Data.tutor_data;
        unlocked = Game_Data.CurrentUnlockLevel[0];
        Game_Data.tutor_data = new Dictionary<Define.Tutoral_Type, TutoralSData>();
        foreach (Define.Tutoral_Type type in Enum.GetValues(typeof(Define.Tutoral_Type)))
            Game_Data.tutor_data[type] = new TutoralSData { step = 9 };
        Game_Data.tribe = new Tribe { name = "Me", level = 1 };
        Game_Data.warehouse_stock = new Stock();
        Game_Data.CurrentUnlockLevel[0] = 10;
        Game_Data.fields.Clear();
        for (int i = 0; i < 6; i++) Game_Data.fields.Add(new Field());
        GameSetting.GameHttpUrl = "http://203.0.113.10:9002/default.ashx";
        Host.RegisterScene("main", () =>
        {
            GameObject root = Host.CreateSceneObject("UI_Root", typeof(Canvas));
            Host.CreateSceneObject("TutoralManager", typeof(TutoralManager)).transform.SetParent(root.transform, false);
            ui = Host.CreateSceneObject("UI_Root_manager", typeof(UI_Root_manager), typeof(Red_Dot_manager)).GetComponent<UI_Root_manager>();
            ui.transform.SetParent(root.transform, false);
            ResetMenus();
            ui.hero_element_list.AddComponent<Scroll_list_element_container>();
            ui.item_element_list.AddComponent<Scroll_list_element_container>();
            // The village and battle views play no part here.
            foreach (MonoBehaviour view in new MonoBehaviour[] { ui.home_mngr, ui.battle_mngr, ui.manual_mngr, ui.pvp_info_mngr })
                view.gameObject.SetActive(false);
        });
        Application.LoadLevel("main");
        StepUntil(() => UI_Root_manager.get_current_ui() == Define.UI_submenu.Op_Menu);
    }

    public void Dispose()
    {
        server.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        ResetMenus();
        Host.Reset();
        Game_Data.tribe = tribe;
        Game_Data.warehouse_stock = stock;
        Game_Data.tutor_data = tutorials;
        Game_Data.CurrentUnlockLevel[0] = unlocked;
        Directory.Delete(dataPath, true);
    }

    // The menu and pop-up stacks are static; clean_all empties them as going back to login does. Its
    // battle part needs the battle view, which these tests leave out.
    private void ResetMenus()
    {
        try { ui.clean_all(); }
        catch (NullReferenceException) { }
    }

    private static void StepUntil(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.Elapsed < TimeSpan.FromSeconds(10))
        {
            Host.Step(0.05f);
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(done());
    }

    private static void Wait(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.05f) Host.Step(0.05f);
    }

    private static void Click(GameObject button)
    {
        MyButton.Get(button).OnPointerClick(null);
    }

    // Each request's callback sets has_call_back back to true; a request the code never sent leaves it true too.
    private static void Answered()
    {
        StepUntil(() => Define.has_call_back);
        Host.Step(0.05f);
    }

    private T Menu<T>()
    {
        return ui.get_current_menu_manager<T>();
    }

    private T Popup<T>() where T : Component
    {
        return ui.pop_window_container_trans.GetComponentInChildren<T>();
    }

    private static string LastTip()
    {
        return GameObject.Find("UI_Root").GetComponentsInChildren<Text_tip>().Last().info.text;
    }

    private Op_menu_manager OpMenu()
    {
        return Menu<Op_menu_manager>();
    }

    // Black market: Wood (Id 1, gold, bought once, 50% off) and a Wolf Totem (Id 2, diamonds).
    private Shop_menu_manager OpenShop()
    {
        server.SetReply(1037, "double 600\nint 0\nint 2\n"
            + "begin\nint 1\nint 1\nint 1\nint 1\nint 1\nfloat 0.5\nend\n"
            + "begin\nint 2\nint 2\nint 1\nint 0\nint 2\nfloat 1\nend");
        string packs = "int 6\n";
        for (int id = 1; id <= 6; id++)
            packs += "begin\nint " + id + "\nint " + 60 * id + "\nint " + 6 * id + "\nstring pack\nint " + 6 * id + "\nstring bonus\nend\n";
        server.SetReply(1034, packs + "int 1\nbegin\nint 1\nbyte 1\nend");
        OpMenu().switch_to_shop_menu();
        StepUntil(() => UI_Root_manager.get_current_ui() == Define.UI_submenu.Shop_menu);
        Host.Step(0.05f);
        return Menu<Shop_menu_manager>();
    }

    [Fact]
    public void TheStoreButtonOpensTheShopWithTheBlackMarketSeedsAndItems()
    {
        Shop_menu_manager shop = OpenShop();

        shopitem wood = shop.black_market_contaner.item_list[0];
        Assert.Equal("Wood", wood.name.text);
        Assert.Equal("50%", wood.offcountText.text);
        Assert.Equal("12", wood.offcostText.text);
        Assert.Equal("Wolf Totem", shop.black_market_contaner.item_list[1].name.text);
        Assert.Equal("Potato", shop.seed_contaner.item_list[0].name.text);
        Assert.Equal("Fish Bait", shop.item1_contaner.item_list[3].name.text);
        Assert.Equal("5", shop.item1_contaner.item_count_list[3].text);
    }

    [Fact]
    public void BuyingFromTheBlackMarketChargesTheShownPriceOnlyWhenAffordable()
    {
        Shop_menu_manager shop = OpenShop();
        shopitem totem = shop.black_market_contaner.item_list[1];
        Game_Data.tribe.diamond = 3;
        Click(totem.gameObject);
        Popup<Shop_popomenu_manager>().sure();
        Answered();
        Assert.Equal(Language_manager.get_value(Define.string_type.Tip, "notenough_diamond"), LastTip());
        Assert.Equal(0, Game_Data.warehouse_stock.totems[1]);

        server.SetReply(1038, "");
        Game_Data.tribe.diamond = 20;
        Click(totem.gameObject);
        Popup<Shop_popomenu_manager>().sure();
        Answered();

        Assert.Equal(15, Game_Data.tribe.diamond);
        Assert.Equal(1, Game_Data.warehouse_stock.totems[1]);
        Assert.Equal("6", totem.cost.text);
    }

    [Fact]
    public void TheDiamondRefreshChargesThePriceOfTheRefreshTheServerCounted()
    {
        Shop_menu_manager shop = OpenShop();
        Game_Data.tribe.gold = 150;
        server.SetReply(1084, "double 600\nint 1\nint 1\nbegin\nint 3\nint 3\nint 2\nint 0\nint 1\nfloat 1\nend");
        shop.diamon_rest_click();
        Popup<Tip_popmenu>().ok_click();
        Answered();

        Assert.Equal(50, Game_Data.tribe.gold);
        Assert.Equal("Catfish", shop.black_market_contaner.item_list[0].name.text);
    }

    [Fact]
    public void DiamondPacksGiveTheFirstPurchaseBonusOnlyToPacksNotYetBought()
    {
        OpenShop().shop_type_btn_click(1);
        StepUntil(() => UI_Root_manager.get_current_ui() == Define.UI_submenu.ShopZuanshi_menu);
        Host.Step(0.05f);
        shop_item[] packs = Menu<ShopZuanshi_menu_manager>().grid_rect.GetComponentsInChildren<shop_item>();
        Assert.Equal(6, packs.Length);
        server.SetReply(1035, "");

        Click(packs[0].ButtonObj);
        Answered();
        Click(packs[1].ButtonObj);
        Answered();
        Click(packs[1].ButtonObj);
        Answered();
        Wait(1.5f);

        Assert.Equal(60 + 120 + 12 + 120, Game_Data.tribe.diamond);
    }

    [Fact]
    public void BuyingDiamondsForMoneyStaysClosedOutsideAStoreBuild()
    {
        Shop_menu_manager shop = OpenShop();
        Click(shop.diamond_purchase.btns[2]);
        Popup<Shop_popomenu_manager>().sure();
        Wait(1.5f);

        Assert.Equal("暂不开放", LastTip());
        Assert.Equal(0, Game_Data.tribe.diamond);
        Assert.True(Define.has_call_back);
    }

    [Fact]
    public void TheGoldShopTabOpensAndGoesBackToTheShop()
    {
        OpenShop().shop_type_btn_click(0);
        Assert.Equal(Define.UI_submenu.ShopJinbi_menu, UI_Root_manager.get_current_ui());

        Menu<ShopJinbi_menu_manager>().back();
        Assert.Equal(Define.UI_submenu.Shop_menu, UI_Root_manager.get_current_ui());
    }

    [Fact]
    public void TheMonthCardButtonOnlyTellsItIsNotOpenYet()
    {
        OpMenu().switch_to_yueka_menu();
        Host.Step(0.05f);

        Assert.Equal("功能暂未开放，敬请期待！", LastTip());
        Assert.Equal(Define.UI_submenu.Op_Menu, UI_Root_manager.get_current_ui());
    }

    // Friends Ann (head 3, seen 2 hours ago) and Bob; no pending requests unless given.
    private Friend_menu_manager OpenFriends(string requests = "int 0")
    {
        server.SetReply(1093, requests);
        server.SetReply(1023, "int 2\nbegin\nstring Ann\nstring 3\ndouble 7300\nend\nbegin\nstring Bob\nstring 5\ndouble 30\nend");
        OpMenu().switch_to_friend_menu();
        Answered();
        Wait(0.2f);
        return Menu<Friend_menu_manager>();
    }

    private static friend_item Row(Component list, string name)
    {
        return list.GetComponentsInChildren<friend_item>().Single(r => r.role_name == name);
    }

    [Fact]
    public void TheFriendsButtonListsTheFriendsWithTheirLastLogin()
    {
        Friend_menu_manager friends = OpenFriends();

        Assert.Equal("2/40", friends.friends_count.text);
        friend_item ann = Row(friends.grid_rect, "Ann");
        Assert.Equal("Ann", ann.name.text);
        Assert.Equal("2" + Language_manager.get_value(Define.string_type.Tip, "befor_hour_online"), ann.onlinetime.text);
        Assert.True(ann.btn_vist.activeSelf);
    }

    [Fact]
    public void APendingRequestIsShownFirstAndAgreeingClearsIt()
    {
        Red_Dot.has_new_friend = true;
        Friend_menu_manager friends = OpenFriends("int 1\nbegin\nint 9\nstring Cid\ndouble 60\nend");
        friend_item cid = Row(friends.grid_rect, "Cid");
        Assert.True(cid.btn_agree.activeSelf);

        server.SetReply(1091, "");
        Click(cid.btn_agree);
        Answered();

        Assert.False(cid.gameObject.activeSelf);
        Assert.False(Red_Dot.has_new_friend);
    }

    [Fact]
    public void SearchingAFriendByNameShowsThemReadyToAdd()
    {
        server.SetReply(1090, "int 0");
        OpenFriends().add_friend_menu();
        Answered();
        Friend_Search_popmenu_manager search = Popup<Friend_Search_popmenu_manager>();
        search.input.text = "Me";
        search.OnChangeValue("Me");
        search.seach_menu();
        Assert.Equal("不能搜索自己", LastTip());

        server.SetReply(1021, "string Eve\nstring 4");
        search.input.text = "Eve";
        search.OnChangeValue("Eve");
        search.seach_menu();
        Answered();
        friend_item eve = Row(search.Contaner, "Eve");
        server.SetReply(1022, "");
        Click(eve.btn_add);
        Answered();

        Assert.False(eve.btn_add.activeSelf);
        Assert.Equal("请求已发送", LastTip());
    }

    [Fact]
    public void VisitingAFriendsFieldsGathersFromARipeCropWhileVisitsRemain()
    {
        Friend_menu_manager friends = OpenFriends();
        server.SetReply(1076, "int 2\nbegin\nint 1\nint 501\ndouble 0\nend\nbegin\nint 2\nint 502\ndouble 3600\nend\nint 1");
        Click(Row(friends.grid_rect, "Ann").btn_vist);
        Answered();
        friend_field_menu_manager field = Menu<friend_field_menu_manager>();
        Assert.Equal(Define.Field_state.kHarvest, Game_Data.friend_fields[0].state);
        Assert.Equal(Define.Field_state.kSpeedUp, Game_Data.friend_fields[1].state);
        Assert.True(field.field_item_list[5].LockObj.activeSelf);

        server.SetReply(1089, "string 0_50|1_20");
        Game_Data.tribe.gold = 10;
        Click(field.field_item_list[0].itemImg.gameObject);
        Answered();
        Click(field.field_item_list[0].itemImg.gameObject);
        Wait(1.5f);

        Assert.Equal(60, Game_Data.tribe.gold);
        Assert.Equal(20, Game_Data.tribe.exp);
        Assert.Equal(Language_manager.get_value(Define.string_type.Tip, "friend_vist_max"), LastTip());
    }

    [Fact]
    public void AFriendCanBeDeletedFromTheirArmyCard()
    {
        Friend_menu_manager friends = OpenFriends();
        server.SetReply(1073, "int 0\nint 0\nint 0\nint 0");
        Click(Row(friends.grid_rect, "Ann").icon_img.gameObject);
        Answered();
        pvp_info_pop_menu_manager card = Popup<pvp_info_pop_menu_manager>();
        Assert.Equal("Ann", card.nameText.text);

        server.SetReply(1024, "");
        card.delete_friend_Click();
        Popup<Tip_popmenu>().ok_click();
        Answered();

        Assert.False(Game_Data.friends_list.ContainsKey("Ann"));
        Assert.False(card.Button_Delete.activeSelf);
    }

    [Fact]
    public void ChatLogsInJoinsTheWorldGroupSendsAndReceives()
    {
        Define.chat_world_channel_key = "7";
        SydaVelTalking.SetPlayerNameAndID("Me");
        TalkUIControl talk = Host.CreateSceneObject("ChatPanl", typeof(SydaVelTalking), typeof(TalkUIControl)).GetComponent<TalkUIControl>();
        StepUntil(() => TalkUIControl.m_isLogInOK && TalkUIControl.m_isIntoWorldOK);

        talk.m_inputChat.text = "hello";
        talk.OnSend();
        Assert.Equal("", talk.m_inputChat.text);
        Assert.Single(talk.m_tsc.m_textBlocks);

        // A private message to oneself comes back through the chat service.
        SydaVelTalking.m_thisComponent.SendToOnePlayer("Me", "hi");
        StepUntil(() => talk.m_tsc.m_textBlocks.Count == 2);
    }
}
