/*
 * Refreshes the sundry shop. The request sends no parameters. The reply sets the next refresh time
 * and the daily refresh count, then rebuilds Game_Data's black-market table. All results go to
 * Game_Data, and the response field is left unset.
 */
using System;

using Model;
using Model.DataModel;

public class Action1084 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1084()
        : base(ActionIDDefine.FreashSundryShop)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    // 接收包
    protected override void DecodePackage(NetReader reader)
    {

        // Cleared first so items from an earlier refresh don't remain beside the new list.
        Game_Data.shop_blackmarket_data.Clear();

        double remainseconds = reader.getDouble();
        // Caps the wait at 2^31 seconds so DateTime.Now.AddSeconds stays within DateTime's range;
        // a value like 1e12 would pass year 9999 and throw.
        if (remainseconds > 2147483648.0)
            remainseconds = 2147483648.0;
        Game_Data.FreashSundryShopTime = System.DateTime.Now.AddSeconds(remainseconds);

        Game_Data.DailyFreashCount = reader.getInt();

        int blackCount = reader.getInt();
        for (int i = 0; i < blackCount; ++i)
        {
            BlackMarketData item = new BlackMarketData();

            reader.recordBegin();
            item.Id = reader.getInt();
            item.type = reader.getInt();
            item.subtype = reader.getInt();
            item.currentBuyCount = reader.getInt();
            item.buyType = reader.getInt();
            item.discount = reader.getFloat();
            reader.recordEnd();

            Game_Data.shop_blackmarket_data.Add(item.Id, item);
        }
    }

    // 获取协议回传的数据
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
