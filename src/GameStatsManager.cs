/*
 * Connects the game to Umeng analytics, Unity Ads rewarded video, and an Android Java activity for
 * login, payment and account reporting. Awake sets the singleton, and Start initializes analytics
 * and ads. Depending on the channel, a payment either goes straight to Java or first asks the game
 * server for an order reply, which is combined with the item string and passed to Java. Each
 * server request sets Define.has_call_back to false and starts the TimeOutManager timer, and its
 * callback sets the flag back and stops the timer; delay_apply waits on that flag before sending
 * login. The callback_ methods take the result strings for login and payment.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.Advertisements;
using System;

public class GameStatsManager : MonoBehaviour {

    /// <summary>
    /// Delegate types for the ad reward, payment success (receiving the result string) and payment
    /// failure hooks that callers assign.
    /// </summary>
    public delegate void AD_CallBack();
    public delegate void Pay_SuccessCallBack(string info);
    public delegate void Pay_FailsCallBack();

    /// <summary>
    /// After a finished kType1 ad this runs once and is then cleared, so a caller must assign it
    /// again before each show.
    /// </summary>
    public AD_CallBack ad_callback = null;
    public Pay_SuccessCallBack pay_successcallback = null;
    public Pay_FailsCallBack pay_failscallback = null;

    private bool isAdTestMode;

    /// <summary>
    /// Set by the first Awake only, so getInstance returns null before any instance has woken.
    /// </summary>
    private static GameStatsManager Instance = null;

    /// <summary>
    /// Name of the Java class whose static getInstance supplies the object for login, pay and
    /// account calls; it is set in Awake, so those calls need Awake to have run.
    /// </summary>
    private string androidClassName;

    /// <summary>
    /// Remembers the type passed to the last show_unity_ad, because the result arrives later in
    /// HandleShowResult, which decides on it.
    /// </summary>
    private Define.UnityAds_Type unityAds_type;


    //接口请求部分
    string vivo_pay_iteminfo = string.Empty;
    /// <summary>
    /// Holds the payment item string between the request and its server callback, which appends the
    /// reply to it; the vivo field above plays the same role for applay_vivopay.
    /// </summary>
    string aibei_pay_iteminfo = string.Empty;


    public static GameStatsManager getInstance(){

        return Instance;
    }

    void Awake()
    {
        // Later instances do not replace the first one, but they are not destroyed either.
        if (Instance == null)
             Instance = this;

        androidClassName = "com.PritaTec.Legion_of_Potatoes.UnityPlayerActivity";
    }

    void Start()
    {
        init_umeng();
        init_unity_ad();
    }


    /// <summary>
    /// 初始化友盟
    /// </summary>
    void init_umeng()
    {
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "Android_test");
    }

    //记录用户信息
    public void ProfileSignIn(string id, string other)
    {
        Umeng.GA.ProfileSignIn(id, other);
    }

    //记录事件
    public void Event(string event_id, string event_lable)
    {
        Umeng.Analytics.Event(event_id, event_lable);
    }

    //记录点击等动作
    public void Event(string event_id, Dictionary<string, string> attributes)
    {
        Umeng.Analytics.Event(event_id, attributes);
    }

    //统计基本消耗性道具、装备等
    public void Use(string item, int amount, double price)
    {
        Umeng.GA.Use(item, amount, price);
    }



    //------- unity ad api --------//
    public void show_unity_ad(Define.UnityAds_Type type)
    {        
        // The type is stored before showing because HandleShowResult reads it when the result
        // comes back.
        unityAds_type = type;
        // Showing an ad with result callback.
        var options = new ShowOptions { resultCallback = HandleShowResult };
        // If no ad is ready, nothing is shown and no result callback runs, so ad_callback stays
        // assigned.
        if (Advertisement.IsReady())
            Advertisement.Show("rewardedVideo", options);
    }

    public bool is_ad_ready() { 
        return false;
    }

    void init_unity_ad()
    {
        string gameId = "YOUR_UNITY_ADS_GAME_ID";
        gameId = "YOUR_UNITY_ADS_GAME_ID";
    }


    private void HandleShowResult(ShowResult result)
    {
        // Only a finished kType1 ad acts; skipped, failed and kType2 results do nothing.
        switch (result)
        {
            case ShowResult.Finished:
                switch(unityAds_type){
                    case Define.UnityAds_Type.kType1:
                        if (ad_callback != null)
                        {
                            ad_callback();
                            // Cleared so that a later finished ad does not grant the reward again.
                            ad_callback = null;
                        }
                        break;
                    case Define.UnityAds_Type.kType2:

                        break;
                }                
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }


    //-------- pay api ----------//
    public void pay(string item)
    {
        // The channel picks the route; any other channel sends nothing and only logs.
        switch (GameSetting.CHANNEL_TYPE)
        {
            case Define.Channel_Type.kMIStory:
                call_java_buy(item);
                break;
            case Define.Channel_Type.kVIVOStory:
                applay_vivopay(item);
                break;
            case Define.Channel_Type.kAiBei:
                applay_aibei_payinfo(item);
                break;
            default:
                break;
        }
        Common.log("unity 支付");
    }


    public void call_login()
    {
        // Static getInstance on the Java class returns the object whose "login" method is called;
        // the outcome is taken by callback_login_success or callback_login_fails.
        AndroidJavaClass jc = new AndroidJavaClass(androidClassName);
        AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getInstance");
        jo.Call("login");
        Common.log("unity 调用登陆接口");
    }

    /// <summary>
    /// 回调登陆验证成功 获取 uid session
    /// </summary>
    /// <param name="s"></param>
    public void callback_login_success(string s)
    {

        // Expects "uid|session", so "123|abc" gives uid 123 and session abc; a string without '|'
        // makes temp[1] throw.
        string[] temp = s.Split('|');

        string uid = temp[0];
        string session = temp[1];

        GameSetting.Instance.MI_UID = uid;
        GameSetting.Instance.MI_Session = session;

        Common.log("验证成功 准备进入游戏服务器uid" + uid);

        apply_login();
    }

    /// <summary>
    /// 小米登陆登陆失败回调
    /// </summary>
    /// <param name="s"></param>
    public void callback_login_fails(string s)
    {
        Common.log("第三方登陆失败");
    }

    //向游戏服务器发起登陆
    void apply_login()
    {
        delay_apply();
    }

    void delay_apply() {

        // While another request is pending, this checks again every 0.1 seconds and sends the
        // login request once it is free. CancelInvoke keeps only one check pending.
        if (!Define.has_call_back)
        {
            CancelInvoke("delay_apply");
            Invoke("delay_apply", 0.1f);
            return;
        }

        GameSetting.Instance.RetailID = GameSetting.chanellist[GameSetting.CHANNEL_TYPE];

        // Login uses a JSON-response endpoint, while the payment requests set GameHttpUrl with a
        // Stream response, so each request sets its own URL before sending.
        NetWriter.SetUrl("http://203.0.113.10:103/default.ashx", ResponseContentType.Json, true);
        Net.Instance.Send(10016, LoginCheckCallback, null, true);

        // Marks a request as pending and starts the timeout, and LoginCheckCallback undoes both.
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    //向我们自己的服务器发送登陆验证
    void LoginCheckCallback(ActionResult r)
    {
        // Setting has_call_back lets a waiting delay_apply send.
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();

        Common.log("第三方验证成功");

        // Loads the "login" scene asynchronously; on the kVIVOStory channel the role info is then
        // reported to Java.
        Application.LoadLevelAsync("login");

        if (GameSetting.CHANNEL_TYPE == Define.Channel_Type.kVIVOStory)
        {
            set_vivo_account();
        }
    }

    /// <summary>
    /// 调用java代码 进行支付
    /// </summary>
    /// <param name="item"></param>
    void call_java_buy(string item)
    {
        AndroidJavaClass jc = new AndroidJavaClass(androidClassName);
        AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getInstance");
        // The string is passed unchanged; for the vivo and aibei routes it is the combined token
        // and item string built in their callbacks.
        jo.Call("pay", item);


        Common.log("unity 调用支付接口包名" + androidClassName + "计费点" + item);
    }

    /// <summary>
    /// 支付成功回调
    /// </summary>
    /// <param name="s"></param>
    public void callback_pay_success(string s)
    {
        // Unlike ad_callback, the payment hooks are not cleared, so they stay set for later
        // payments.
        if (pay_successcallback != null) {
            pay_successcallback(s);
        }
        
        Common.log("unity层支付成功回调" + s);
    }

    /// <summary>
    /// 支付失败回调
    /// </summary>
    /// <param name="s"></param>
    public void callback_pay_fails(string s)
    {
        if (pay_failscallback != null)
        {
            pay_failscallback();
        }
        Common.log("unity层支付失败回调" + s);
    }

    //申请支付
    private void applay_vivopay(string item)
    {
        // An empty item sends nothing; otherwise it is split as "title|desc|price", so "Gem|100
        // gems|6" sends orderTitle Gem, orderDesc "100 gems" and orderAmount "6", and fewer than
        // three parts throws.
        if (item.Equals(string.Empty))
            return;

        string[] temp = item.Split('|');
        vivo_pay_iteminfo = item;

        string iteminfo = temp[0];
        string des = temp[1];
        string price = temp[2];

        ActionParam param = new ActionParam();

        param["orderAmount"] = price;
        param["orderTitle"] = iteminfo;
        param["orderDesc"] = des;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1109, GetVivoPayInfoCallback, param, true);

        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();

        Common.log("向cp服务器发送购买" + iteminfo + "/des" + des + "sprice" + price);
    }

    private void GetVivoPayInfoCallback(ActionResult actionResult)
    {
        string rep_str = actionResult["MSG"].ToString();

        // The server reply is put in front of the stored item, giving for example "tok|Gem|100
        // gems|6".
        string vivo_tokenid = rep_str + "|" + vivo_pay_iteminfo;
        call_java_buy(vivo_tokenid);


        // The pending flag and timer are released only after the Java call has been made.
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }

    /// <summary>
    /// 登录后设置账号信息游戏中必须调用的接口
    /// </summary>
    public void set_vivo_account()
    {
        // Builds "roleId|level|serverId|tribeName|serverName"; appending to null with += yields
        // just the RoleId text, so no leading separator appears.
        string vivo_accont = null;

        vivo_accont += GameSetting.Instance.roleData.RoleId;
        vivo_accont = vivo_accont + "|" + Game_Data.tribe.level;
        vivo_accont = vivo_accont + "|" + GameSetting.Instance.ServerID;
        vivo_accont = vivo_accont + "|" + Game_Data.tribe.name;
        vivo_accont = vivo_accont + "|" + GameSetting.Instance.ServerName;

        AndroidJavaClass jc = new AndroidJavaClass(androidClassName);
        AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getInstance");
        jo.Call("setVivoAccountreportRoleInfo", vivo_accont);
        Common.log("unity 设置账号");
    }


    //-------- aibei pay -------//
    private void applay_aibei_payinfo(string item)
    {
        // Expects "id|name|x|price" with an integer id, so "3|Gem|x|6" sends waresid 3 and price
        // "6"; a non-integer id makes int.Parse throw.
        string[] ll = item.Split('|');
        aibei_pay_iteminfo = item;

        int payid = int.Parse(ll[0]);
        string name = ll[1];
        string interesting = ll[2];
        string price = ll[3];

        ActionParam param = new ActionParam();

        param["waresid"] = payid;
        param["price"] = price;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1110, aibei_order_callback, param, true);

        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();

        Common.log("向cp服务器发送购买id" + payid + "/" + name + "/sprice" + price);
    }

    private void aibei_order_callback(ActionResult result)
    {
        string rep_str = result["MSG"].ToString();
        // The order reply is appended, giving "3|Gem|x|6|r"; the next request overwrites this
        // field with a fresh item string.
        aibei_pay_iteminfo = aibei_pay_iteminfo + "|" + rep_str;

        call_java_buy(aibei_pay_iteminfo);

        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }
    //---------------------------------------
    void OnApplicationQuit() {
    }
}
