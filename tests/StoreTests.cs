/*
 * Drives store flows end to end: a channel sign-in that ends on the server list, and diamond
 * purchases in several store channels. OpenShop signs in, marks every tutorial at step 9, sets the
 * tribe and channel, and opens the shop from the main menu. Buy taps the third pack, confirms it,
 * and waits until the channel has recorded one payment. Payments is a static list shared across
 * tests, so the constructor empties it first.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests : GameFixture
{
    public StoreTests()
    {
        // xUnit builds a new instance for each test, so this clear runs before every test. That
        // keeps the Count == 1 wait in Buy and the single-payment assert meaningful.
        lock (ChannelActivity.Payments) ChannelActivity.Payments.Clear();
    }

    [Fact]
    public void AStoreChannelSignsInThroughTheChannelAndReachesTheServerList()
    {
        // The channel is set before Register and the first level load, so the whole start-up runs
        // in this channel.
        GameSetting.CHANNEL_TYPE = Define.Channel_Type.kVIVOStory;
        Scenes.Register();
        Application.LoadLevel(Scenes.FirstScene);
        StepUntil(() => GameObject.Find("channel_login") != null);

        GameObject.Find("channel_login").SendMessage("sign_in", "alice");
        // The wait ends only when the login scene is loaded and the server list holds two entries,
        // the state the channel sign-in should reach.
        StepUntilAnswered(() => Application.loadedLevelName == "login" && GameSetting.Instance.serverList.Count == 2);

        Assert.Equal("alice", GameSetting.Instance.MI_UID);
        Assert.Equal(32, GameSetting.Instance.MI_Session.Length);
        Assert.Equal("0004", GameSetting.Instance.RetailID);
        Assert.Equal("1001", GameSetting.Instance.UserId);
        Login_manager login = GameObject.Find("Login_manager").GetComponent<Login_manager>();
        Assert.True(login.server_select_group.activeSelf);
        Assert.False(login.pre_login_group.activeSelf);
    }

    // A signed-in player in the village with the shop open, in the given store channel.
    private Diamond_purchase OpenShop(Define.Channel_Type channel)
    {
        StartGame();
        foreach (Define.Tutoral_Type type in Enum.GetValues(typeof(Define.Tutoral_Type)))
            Game_Data.tutor_data[type] = new TutoralSData { step = 9 };
        Game_Data.tribe = new Tribe { name = "Me", level = 1 };
        Game_Data.CurrentUnlockLevel[0] = 10;
        GameSetting.GameHttpUrl = "http://203.0.113.10:9002/default.ashx";
        GameSetting.CHANNEL_TYPE = channel;
        OpenVillage();
        StepUntil(() => UI_Root_manager.get_current_ui() == Define.UI_submenu.Op_Menu);
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_shop_menu();
        StepUntilAnswered(() => UI_Root_manager.get_current_ui() == Define.UI_submenu.Shop_menu);
        return ui.get_current_menu_manager<Shop_menu_manager>().diamond_purchase;
    }

    // Buys the third pack (1280 diamonds) and waits for the channel's answer.
    private void Buy(Diamond_purchase purchase)
    {
        Click(purchase.btns[2]);
        ui.pop_window_container_trans.GetComponentInChildren<Shop_popomenu_manager>().sure();
        // The confirm leads to one payment entry in the channel's list, and this wait ends when it
        // appears.
        StepUntilAnswered(() => ChannelActivity.Payments.Count == 1);
        // Extra frames let the purchase's outcome reach the UI: the tip text, the cleared
        // purchasing flag and the hidden click blocker that the theory checks.
        Step(30);
    }

    [Theory]
    [InlineData(Define.Channel_Type.kMIStory, "com.pritatec.dtt128")]
    [InlineData(Define.Channel_Type.kVIVOStory, "20261213000001|sig-0001|1280钻石|钻石描述|12800")]
    [InlineData(Define.Channel_Type.kAiBei, "3|1280钻石|钻石描述|128|32011612130000001")]
    public void APurchaseReachesTheChannelsPaymentWhichStaysUnpaid(Define.Channel_Type channel, string payment)
    {
        Buy(OpenShop(channel));

        Assert.Equal(new[] { payment }, ChannelActivity.Payments);
        Assert.Equal("Purchase failed", GameObject.Find("UI_Root").GetComponentsInChildren<Text_tip>().Last().info.text);
        Assert.Equal(0, Game_Data.tribe.diamond);
        Assert.False(Define.is_purchasing);
        Assert.False(ui.click_blocker.activeSelf);
    }

    [Fact]
    public void APaymentTheChannelReportsCreditsThePackAndItsFirstPurchaseReward()
    {
        Diamond_purchase purchase = OpenShop(Define.Channel_Type.kVIVOStory);
        Buy(purchase);

        // What the channel SDK sends once a payment is made: only a test reports it.
        GameStatsManager.getInstance().callback_pay_success("20261213000001");
        Step(30);

        DiamondCSV_Data pack = Base_Data.diamondshopData[3];
        // Pack 3 is the one btns[2] buys, so the expected diamonds are its count plus its
        // first-purchase reward, and the third first-purchase badge must hide.
        Assert.Equal(pack.count + pack.first_reward, Game_Data.tribe.diamond);
        Assert.False(purchase.first_purchase_tip[2].activeSelf);
    }
}
