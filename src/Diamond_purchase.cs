/*
 * Sells six diamond packs for real money and credits the diamonds once a payment completes. A pack
 * button opens a confirmation popup, and confirming picks the payment call and success handler
 * from GameSetting.CHANNEL_TYPE. One success path saves the order info locally, has the server
 * verify it, and then credits the DIAMOND amount the server returns. The other credits the pack's
 * table count locally, plus the first-purchase reward. Define.has_call_back, Define.is_purchasing,
 * the click blocker and the timeout timer stay locked from confirmation until a success or fail
 * handler releases them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Diamond_purchase : MonoBehaviour
{
    public Sprite rmb_icon;

    /// <summary>
    /// Zero-based pack position (0–5) of the button last pressed; every list here and, shifted by
    /// one, shop_diamon and diamondshopData are indexed by it.
    /// </summary>
    private int purchase_index;
    public List<Sprite> diamonds_sp=new List<Sprite>();

    public List<GameObject> first_purchase_tip = new List<GameObject>();
    public List<GameObject> btns=new List<GameObject>();

    /// <summary>
    /// Prices shown in the confirmation popup, in the same order as btns.
    /// </summary>
    private List<int> cost_list = new List<int>{6, 30, 128, 198, 328, 648};
    private string[] pay_list = new string[]{ "com.pritatec.dtt6", "com.pritatec.dtt30", "com.pritatec.dtt128", "com.pritatec.dtt198", "com.pritatec.dtt328", "com.pritatec.dtt648" };
    //vivo商店需根据编辑的商品配置进行产品id的修改，产品id为：产品名称|描述|价格（单位分）
    private string[] vivopay_list = new string[] { "60钻石|钻石描述|600", "300钻石|钻石描述|3000", "1280钻石|钻石描述|12800", "1980钻石|钻石描述|19800", "3280钻石|钻石描述|32800", "6480钻石|钻石描述|64800" };
    //安贝商店生成订单的编号 "编号|产品名称|描述|价格（单位元）"
    private string[] aibeipay_list = new string[] { "1|60钻石|钻石描述|6", "2|300钻石|钻石描述|30", "3|1280钻石|钻石描述|128", "4|1980钻石|钻石描述|198", "5|3280钻石|钻石描述|328", "6|6480钻石|钻石描述|648" };

    void Awake()
    {
        foreach (var a in btns)
        {
            MyButton.Get(a).onClick = null;
            MyButton.Get(a).onClick = press_btn;
            Common.setButtonEventListener(a);
        }
    }

    public void refresh()
    {
        for (int i = 0; i < 6; i++)
        {
            // shop_diamon is keyed from 1, so cell i reads pack i+1; the tip is shown while
            // isFirst is still false, meaning the first purchase has not happened yet.
            first_purchase_tip[i].SetActive(!Game_Data.shop_diamon[i+1].isFirst);
        }
    }

    private void press_btn(GameObject btn)
    {
        // Defaults to 0, so a button not among the first six btns opens pack 0.
        purchase_index = 0;
        for (int i = 0; i < 6; i++)
        {
            if (btns[i] == btn)
            {
                purchase_index = i;
            }
        }

        Shop_popomenu_manager manager=Define.UI_Root_mngr.open_popmenu_and_get_manager<Shop_popomenu_manager>(Define.UI_popmenu.shangcheng_popmenu, true);
        string tip = Language_manager.get_value(Define.string_type.Ui, "tip_purchase_diamond");
        string des = Language_manager.get_value(Define.string_type.Ui, "tip_purchase_diamond_des_" + purchase_index);
        // Two packs share each sprite: index 5 gives 5/2 = 2, so diamonds_sp needs three entries.
        manager.init(tip, diamonds_sp[purchase_index/2], des, rmb_icon, Define.Currency_Type.kRMB, cost_list[purchase_index]);
        manager.sure_callback = null;
        // Cleared before assigning so only this handler runs on confirmation.
        manager.sure_callback = apply_buy_diamond;
    }

    private void apply_buy_diamond()
    {
        // The unset (default) channel only shows a fixed tip and never starts a payment.
        if (GameSetting.CHANNEL_TYPE == default(Define.Channel_Type))
        {
            Common.tip("暂不开放");
            return;
        }
        // Blocks a second purchase while an earlier request is still waiting for its callback.
        if (!Define.has_call_back) { return; }
        Define.has_call_back = false;
        Define.is_purchasing = true;
        Define.UI_Root_mngr.click_blocker.SetActive(true);
        TimeOutManager.getInstance().start_timer();
        if (GameSetting.CHANNEL_TYPE == Define.Channel_Type.kMIStory)
        {
            GameStatsManager.getInstance().pay(pay_list[purchase_index]);
            GameStatsManager.getInstance().pay_failscallback = apply_fails;
            GameStatsManager.getInstance().pay_successcallback = apply_server_check;
        }
        else if (GameSetting.CHANNEL_TYPE == Define.Channel_Type.kVIVOStory)
        {
            GameStatsManager.getInstance().pay(vivopay_list[purchase_index]);
            GameStatsManager.getInstance().pay_failscallback = apply_fails;
            // These two channels skip server verification and credit diamonds in vivo_pay_success.
            GameStatsManager.getInstance().pay_successcallback = vivo_pay_success;
        }
        else if (GameSetting.CHANNEL_TYPE == Define.Channel_Type.kAiBei)
        {
            GameStatsManager.getInstance().pay(aibeipay_list[purchase_index]);
            GameStatsManager.getInstance().pay_failscallback = apply_fails;
            GameStatsManager.getInstance().pay_successcallback = vivo_pay_success;
        }
        else
        {
            GameStatsManager.getInstance().pay(pay_list[purchase_index]);
            GameStatsManager.getInstance().pay_failscallback = apply_fails;
            GameStatsManager.getInstance().pay_successcallback = apply_server_check;
        }
    }

    private void apply_fails()
    {
        string tip = Language_manager.get_value(Define.string_type.Ui, "tip_purchase_fails");
        Common.tip(tip);
        Define.has_call_back = true;
        Define.is_purchasing = false;
        // Releases every lock taken in apply_buy_diamond so another purchase can start.
        Define.UI_Root_mngr.click_blocker.SetActive(false);
        TimeOutManager.getInstance().stop_timer();
    }

    private void apply_server_check(string _orderInfo)
    {
        Define.UI_Root_mngr.click_blocker.SetActive(false);
        // Key is the user id followed by the server id (default 1), e.g. user 1234 on server 2
        // gives "12342".
        string info_key = NetWriter.UserID.ToString() + PlayerPrefs.GetInt("server_id", 1).ToString();
        // The order info stays saved until check_callback deletes it, so an order whose check
        // never answered is still stored.
        PlayerPrefs.SetString(info_key, _orderInfo);
        // is_purchasing and the timeout timer stay set until check_callback runs.
        Common.apply_server_check(_orderInfo, check_callback);
    }

    private void check_callback(ActionResult result)
    {
        string info_key = NetWriter.UserID.ToString() + PlayerPrefs.GetInt("server_id", 1).ToString();
        PlayerPrefs.DeleteKey(info_key);
        string tip = Language_manager.get_value(Define.string_type.Ui, "tip_purchase_success");
        Common.tip(tip);
        if (!Game_Data.shop_diamon[purchase_index+1].isFirst)
        {
            Game_Data.shop_diamon[purchase_index + 1].isFirst = true;
            refresh();
        }
        // The server's DIAMOND value is credited as is, with no first_reward added here.
        int diamond = int.Parse(result["DIAMOND"].ToString());
        Define.UI_Root_mngr.add_diamond(diamond);
        Define.has_call_back = true;
        Define.is_purchasing = false;
        TimeOutManager.getInstance().stop_timer();
    }

    private void vivo_pay_success(string s)
    {
        string info_key = NetWriter.UserID.ToString() + PlayerPrefs.GetInt("server_id", 1).ToString();
        PlayerPrefs.DeleteKey(info_key);
        string tip = Language_manager.get_value(Define.string_type.Ui, "tip_purchase_success");
        Common.tip(tip);
        // Local amount: table count, plus first_reward only on the pack's first purchase, which
        // also flips isFirst and hides its tip.
        int count = Base_Data.diamondshopData[purchase_index + 1].count;
        if (!Game_Data.shop_diamon[purchase_index + 1].isFirst)
        {
            Game_Data.shop_diamon[purchase_index + 1].isFirst = true;
            count += Base_Data.diamondshopData[purchase_index + 1].first_reward;
            refresh();
        }
        Define.UI_Root_mngr.add_diamond(count);
        Define.has_call_back = true;
        Define.is_purchasing = false;
        Define.UI_Root_mngr.click_blocker.SetActive(false);
        TimeOutManager.getInstance().stop_timer();
    }
}
