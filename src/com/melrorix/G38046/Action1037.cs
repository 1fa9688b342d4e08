/*
 * Loads the black market into Game_Data: the next refresh time, the daily refresh count and the
 * list of offered items. The item list is cleared first, and each record is keyed by its Id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;
namespace com.melrorix.G38046
{
    public class Action1037 : GameAction
    {
        ActionResult actionResult;
        public Action1037()
            : base(1037)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
 
        }
        protected override void DecodePackage(NetReader reader)
        {
           Game_Data.shop_blackmarket_data.Clear();
            // This is the number of seconds until the next refresh, capped at 2147483648. Unlike
            // the login and sign-in times, it is added to now, so 600 gives ten minutes ahead.
            double time = reader.getDouble();
            if (time > 2147483648d)
            {
                time = 2147483648d;
            }
            Game_Data.FreashSundryShopTime = DateTime.Now.AddSeconds(time);
            // This value is read after the time and before the item count, matching the reply
            // order.
            Game_Data.DailyFreashCount = reader.getInt();
            int blackMarketCount = reader.getInt();
            for (int i = 0; i < blackMarketCount; i++)
            {
                BlackMarketData blackMarketData = new BlackMarketData();
                reader.recordBegin();
                blackMarketData.Id = reader.getInt();
                blackMarketData.type = reader.getInt();
                blackMarketData.subtype = reader.getInt();
                blackMarketData.currentBuyCount = reader.getInt();
                blackMarketData.buyType = reader.getInt();
                // Discount is the only float field in the record, read with getFloat.
                blackMarketData.discount = reader.getFloat();
                reader.recordEnd();
                // Add keys each record by its Id, which is read first in the record.
                Game_Data.shop_blackmarket_data.Add(blackMarketData.Id, blackMarketData);
            }

        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
