/*
 * Plays the village's shop, friends and chat screens against scripted server replies keyed by
 * numeric action id. The constructor starts each test as a player past every tutorial and waits in
 * Op_Menu. Helpers such as OpenShop and OpenFriends queue the replies a screen requests before
 * switching to it, then wait for it to render. Replies are newline lists of typed values in which
 * a count comes before that many begin/end blocks. After a click that sends a request, Answered
 * waits for its callback, and then the asserts read Game_Data and UI labels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SocialTests : GameFixture
{
    public SocialTests()
    {
        StartGame();
        // A signed-in player past the tutorials, with the shop unlocked.
        foreach (Define.Tutoral_Type type in System.Enum.GetValues(typeof(Define.Tutoral_Type)))
            Game_Data.tutor_data[type] = new TutoralSData { step = 9 };
        // The tribe name "Me" is what the friend search later refuses as the player's own name.
        Game_Data.tribe = new Tribe { name = "Me", level = 1 };
        Game_Data.CurrentUnlockLevel[0] = 10;
        // Six empty fields are added for the player's own village.
        for (int i = 0; i < 6; i++) Game_Data.fields.Add(new Field());
        GameSetting.GameHttpUrl = "http://203.0.113.10:9002/default.ashx";
        OpenVillage();
        // Every test starts from the operation menu, so menu switches below begin from a known
        // screen.
        StepUntil(() => UI_Root_manager.get_current_ui() == Define.UI_submenu.Op_Menu);
    }

    // Each request's callback sets has_call_back back to true; a request the code never sent leaves it true too.
    private static void Answered()
    {
        StepUntil(() => Define.has_call_back);
        // The extra frame lets UI updates made in the callback show before anything is read.
        Step(1);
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
        // Shop reply: the "int 2" is the count of begin/end item blocks that follow, Wood first
        // and the Wolf Totem second, which sets their order in item_list.
        server.SetReply(1037, "double 600\nint 0\nint 2\n"
            + "begin\nint 1\nint 1\nint 1\nint 1\nint 1\nfloat 0.5\nend\n"
            + "begin\nint 2\nint 2\nint 1\nint 0\nint 2\nfloat 1\nend");
        string packs = "int 6\n";
        for (int id = 1; id <= 6; id++)
            packs += "begin\nint " + id + "\nint " + 60 * id + "\nint " + 6 * id + "\nstring pack\nint " + 6 * id + "\nstring bonus\nend\n";
        // After the six packs comes a list of one entry marking pack 1 with byte 1, which the pack
        // test treats as already bought.
        server.SetReply(1034, packs + "int 1\nbegin\nint 1\nbyte 1\nend");
        OpMenu().switch_to_shop_menu();
        StepUntil(() => UI_Root_manager.get_current_ui() == Define.UI_submenu.Shop_menu);
        Step(1);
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
        Assert.Equal("Talent Scroll", shop.item1_contaner.item_list[3].name.text);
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
        // With 3 diamonds the purchase stops at a tip and sends nothing, so no reply is queued and
        // the warehouse count stays 0.
        Answered();
        Assert.Equal(Language_manager.get_value(Define.string_type.Tip, "notenough_diamond"), LastTip());
        Assert.Equal(0, Game_Data.warehouse_stock.totems[1]);

        server.SetReply(1038, "");
        Game_Data.tribe.diamond = 20;
        Click(totem.gameObject);
        Popup<Shop_popomenu_manager>().sure();
        Answered();

        // Diamonds fall from 20 to 15, so 5 were charged, and afterwards the cost label reads 6.
        Assert.Equal(15, Game_Data.tribe.diamond);
        Assert.Equal(1, Game_Data.warehouse_stock.totems[1]);
        Assert.Equal("6", totem.cost.text);
    }

    [Fact]
    public void TheDiamondRefreshChargesThePriceOfTheRefreshTheServerCounted()
    {
        Shop_menu_manager shop = OpenShop();
        Game_Data.tribe.gold = 150;
        // The refresh reply carries one block, so after the refresh the list holds only Catfish in
        // slot 0.
        server.SetReply(1084, "double 600\nint 1\nint 1\nbegin\nint 3\nint 3\nint 2\nint 0\nint 1\nfloat 1\nend");
        shop.diamon_rest_click();
        Popup<Tip_popmenu>().ok_click();
        Answered();

        // Gold falls from 150 to 50, so the refresh cost 100.
        Assert.Equal(50, Game_Data.tribe.gold);
        Assert.Equal("Catfish", shop.black_market_contaner.item_list[0].name.text);
    }

    [Fact]
    public void DiamondPacksGiveTheFirstPurchaseBonusOnlyToPacksNotYetBought()
    {
        OpenShop().shop_type_btn_click(1);
        StepUntil(() => UI_Root_manager.get_current_ui() == Define.UI_submenu.ShopZuanshi_menu);
        Step(1);
        shop_item[] packs = Menu<ShopZuanshi_menu_manager>().grid_rect.GetComponentsInChildren<shop_item>();
        Assert.Equal(6, packs.Length);
        // One empty reply serves every pack purchase.
        server.SetReply(1035, "");

        Click(packs[0].ButtonObj);
        Answered();
        Click(packs[1].ButtonObj);
        Answered();
        Click(packs[1].ButtonObj);
        Answered();
        Step(30);

        // Pack 1 is marked bought and gives 60 with no bonus. Pack 2 first gives 120 plus its 12
        // bonus, then 120 again once bought, so the total is 312.
        Assert.Equal(60 + 120 + 12 + 120, Game_Data.tribe.diamond);
    }

    [Fact]
    public void BuyingDiamondsForMoneyStaysClosedOutsideAStoreBuild()
    {
        Shop_menu_manager shop = OpenShop();
        Click(shop.diamond_purchase.btns[2]);
        Popup<Shop_popomenu_manager>().sure();
        // Thirty frames give any request time to go out; has_call_back still being true shows none
        // is pending.
        Step(30);

        Assert.Equal("暂不开放", LastTip());
        Assert.Equal(0, Game_Data.tribe.diamond);
        Assert.True(Define.has_call_back);
    }

    [Fact]
    public void TheGoldShopTabOpensAndGoesBackToTheShop()
    {
        OpenShop().shop_type_btn_click(0);
        // The gold tab switches screens at once, with no reply or frame stepping needed.
        Assert.Equal(Define.UI_submenu.ShopJinbi_menu, UI_Root_manager.get_current_ui());

        Menu<ShopJinbi_menu_manager>().back();
        Assert.Equal(Define.UI_submenu.Shop_menu, UI_Root_manager.get_current_ui());
    }

    [Fact]
    public void TheMonthCardButtonOnlyTellsItIsNotOpenYet()
    {
        OpMenu().switch_to_yueka_menu();
        Step(1);

        Assert.Equal("功能暂未开放，敬请期待！", LastTip());
        // The month card only shows the tip and the current screen stays Op_Menu.
        Assert.Equal(Define.UI_submenu.Op_Menu, UI_Root_manager.get_current_ui());
    }

    // Friends Ann (head 3, seen 2 hours ago) and Bob; no pending requests unless given.
    private Friend_menu_manager OpenFriends(string requests = "int 0")
    {
        server.SetReply(1093, requests);
        // The friend list has two blocks of name, head and seconds since last login. Ann's 7300
        // seconds is about 2.03 hours, which shows as "2" plus the hours-ago text.
        server.SetReply(1023, "int 2\nbegin\nstring Ann\nstring 3\ndouble 7300\nend\nbegin\nstring Bob\nstring 5\ndouble 30\nend");
        OpMenu().switch_to_friend_menu();
        Answered();
        // A few more frames let the list rows build before they are read.
        Step(4);
        return Menu<Friend_menu_manager>();
    }

    private static friend_item Row(Component list, string name)
    {
        // Single makes the lookup fail if a name is missing or appears twice in the list.
        return list.GetComponentsInChildren<friend_item>().Single(r => r.role_name == name);
    }

    [Fact]
    public void TheFriendsButtonListsTheFriendsWithTheirLastLogin()
    {
        Friend_menu_manager friends = OpenFriends();

        // The count label reads the two friends against a 40 limit.
        Assert.Equal("2/40", friends.friends_count.text);
        friend_item ann = Row(friends.grid_rect, "Ann");
        Assert.Equal("Ann", ann.name.text);
        Assert.Equal("2" + Language_manager.get_value(Define.string_type.Tip, "befor_hour_online"), ann.onlinetime.text);
        Assert.True(ann.btn_vist.activeSelf);
    }

    [Fact]
    public void APendingRequestIsShownFirstAndAgreeingClearsIt()
    {
        // The red dot is set first so the assert can see agreeing clear it.
        Red_Dot.has_new_friend = true;
        // A pending request block gives an id, a name and a time, and its row shows an agree
        // button.
        Friend_menu_manager friends = OpenFriends("int 1\nbegin\nint 9\nstring Cid\ndouble 60\nend");
        friend_item cid = Row(friends.grid_rect, "Cid");
        Assert.True(cid.btn_agree.activeSelf);

        server.SetReply(1091, "");
        Click(cid.btn_agree);
        Answered();

        // Once the agree reply arrives, the request row is hidden.
        Assert.False(cid.gameObject.activeSelf);
        Assert.False(Red_Dot.has_new_friend);
    }

    [Fact]
    public void TappingTheHeadOfAStrangersRequestStillLetsTheRequestBeAgreedAtOnce()
    {
        Friend_menu_manager friends = OpenFriends("int 1\nbegin\nint 9\nstring Cid\ndouble 60\nend");
        friend_item cid = Row(friends.grid_rect, "Cid");
        // Tapping a head asks for that player's army card; four zeros give an empty one.
        server.SetReply(1073, "int 0\nint 0\nint 0\nint 0");
        Click(cid.icon_img.gameObject);
        Answered();

        server.SetReply(1091, "");
        Click(cid.btn_agree);
        Answered();

        Assert.False(cid.gameObject.activeSelf);
        // After the card opens, agreeing still works and leaves no warning open.
        Assert.Null(WarningManager.getInstance().current);
    }

    [Fact]
    public void SearchingAFriendByNameShowsThemReadyToAdd()
    {
        // Opening the search sends one request, answered here with an empty list.
        server.SetReply(1090, "int 0");
        OpenFriends().add_friend_menu();
        Answered();
        Friend_Search_popmenu_manager search = Popup<Friend_Search_popmenu_manager>();
        search.input.text = "Me";
        search.OnChangeValue("Me");
        search.seach_menu();
        // Searching for the player's own name is refused locally with a tip, so no Answered wait
        // is needed.
        Assert.Equal("不能搜索自己", LastTip());

        // The search reply gives the found player's name and head.
        server.SetReply(1021, "string Eve\nstring 4");
        search.input.text = "Eve";
        search.OnChangeValue("Eve");
        search.seach_menu();
        Answered();
        friend_item eve = Row(search.Contaner, "Eve");
        server.SetReply(1022, "");
        Click(eve.btn_add);
        Answered();

        // After the add request is answered, the add button hides and the sent tip shows.
        Assert.False(eve.btn_add.activeSelf);
        Assert.Equal("请求已发送", LastTip());
    }

    [Fact]
    public void VisitingAFriendsFieldsGathersFromARipeCropWhileVisitsRemain()
    {
        Friend_menu_manager friends = OpenFriends();
        // The field reply holds two blocks of slot, crop and remaining seconds. With 0 seconds the
        // field is ripe (kHarvest); with 3600 it is growing (kSpeedUp).
        server.SetReply(1076, "int 2\nbegin\nint 1\nint 501\ndouble 0\nend\nbegin\nint 2\nint 502\ndouble 3600\nend\nint 1");
        Click(Row(friends.grid_rect, "Ann").btn_vist);
        Answered();
        friend_field_menu_manager field = Menu<friend_field_menu_manager>();
        Assert.Equal(Define.Field_state.kHarvest, Game_Data.friend_fields[0].state);
        Assert.Equal(Define.Field_state.kSpeedUp, Game_Data.friend_fields[1].state);
        // The sixth slot shows as locked for this friend.
        Assert.True(field.field_item_list[5].LockObj.activeSelf);

        // The gather reply "0_50|1_20" adds 50 gold (10 to 60) and 20 exp, as the asserts show.
        server.SetReply(1089, "string 0_50|1_20");
        Game_Data.tribe.gold = 10;
        Click(field.field_item_list[0].itemImg.gameObject);
        Answered();
        Click(field.field_item_list[0].itemImg.gameObject);
        // The second click on the same field gets the visit-limit tip instead of another gather.
        Step(30);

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
        // Deleting asks for confirmation, so the tip popup's OK must be clicked before the request
        // goes out.
        card.delete_friend_Click();
        Popup<Tip_popmenu>().ok_click();
        Answered();

        Assert.False(Game_Data.friends_list.ContainsKey("Ann"));
        // After deletion Ann leaves friends_list and the card hides its delete button.
        Assert.False(card.Button_Delete.activeSelf);
    }

    // The chat panel of player "Me", logged in and in world channel 7.
    private TalkUIControl OpenChat()
    {
        Define.chat_world_channel_key = "7";
        SydaVelTalking.SetPlayerNameAndID("Me");
        TalkUIControl talk = Host.CreateSceneObject("ChatPanl", typeof(SydaVelTalking), typeof(TalkUIControl)).GetComponent<TalkUIControl>();
        // Sending waits until both the chat login and joining the world group are done.
        StepUntil(() => TalkUIControl.m_isLogInOK && TalkUIControl.m_isIntoWorldOK);
        return talk;
    }

    [Fact]
    public void ChatLogsInJoinsTheWorldGroupSendsAndReceives()
    {
        TalkUIControl talk = OpenChat();

        talk.m_inputChat.text = "hello";
        talk.OnSend();
        Assert.Equal("", talk.m_inputChat.text);
        // Sending clears the input and adds one text block at once, without waiting for the
        // service.
        Assert.Single(talk.m_tsc.m_textBlocks);

        // A private message to oneself comes back through the chat service.
        SydaVelTalking.m_thisComponent.SendToOnePlayer("Me", "hi");
        StepUntil(() => talk.m_tsc.m_textBlocks.Count == 2);
    }

    [Fact]
    public void AWorldMessageStartingWithAtThatNamesNoOneIsSentToTheWorld()
    {
        TalkUIControl talk = OpenChat();
        // The chat service's answer to a sent message is only logged (ChatFucktion.onSendMessage).
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        try
        {
            talk.m_inputChat.text = "@hello";
            talk.OnSend();
            StepUntil(() => log.ToString().Contains("已发送消息:@hello"));
        }
        finally
        {
            System.Console.SetOut(console);
        }
    }

    [Fact]
    public void WorldMessagesThatArriveWhileScrolledUpAreAllShownOnJumpingToTheBottom()
    {
        TalkUIControl talk = OpenChat();
        // A chat strip lower than three rows, so three messages already need scrolling.
        talk.m_RTtalkScreen.sizeDelta = new Vector2(600, 40);

        // Other players' world messages, queued as the chat listener queues them.
        for (int i = 1; i <= 3; i++) talk.m_strInnerList.Add(new StringInner { m_channel = TalkChannel.World, m_name = "Ann", m_inner = "m" + i });
        // Three frames let the queued messages become text blocks before the scroll mode changes.
        Step(3);
        // The player drags the chat up, which TalkUIControl.Update answers with this mode (the Input
        // stand-in has no pointer, so the drag itself cannot be played).
        talk.m_tsc.downMoveMode = DownMoveMode.NotDown;
        for (int i = 4; i <= 5; i++) talk.m_strInnerList.Add(new StringInner { m_channel = TalkChannel.World, m_name = "Ann", m_inner = "m" + i });
        Step(2);
        talk.ToDown();

        Assert.Equal(5, talk.m_tsc.m_textBlocks.Count);
        Assert.Equal(new[] { "m1", "m2", "m3", "m4", "m5" },
            talk.m_RTtalkScroll.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).Where(t => t.StartsWith("m")));
    }
}
