/*
 * Loads the diamond shop into Game_Data.shop_diamon in two passes over one reply. The first pass
 * reads the product records. The second reads a list of IDs, each with a byte that sets that
 * product's isFirst flag.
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
    public class Action1034 : GameAction
    {
        ActionResult actionResult;
        public Action1034()
            : base(1034)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {        
        }
        protected override void DecodePackage(NetReader reader)
        {
            // The shop is cleared first, so products missing from this reply do not carry over
            // from an earlier load.
            Game_Data.shop_diamon.Clear();
            int diamonCount = reader.getInt();
            for (int i = 0; i < diamonCount; i++)
            {
                reader.recordBegin();
                // Fields are read in record order: id, count, cost, detail, first reward, reward
                // detail. Changing this order misaligns the rest of the reply.
                DiamondShop_Data dia = new DiamondShop_Data();
                dia.id = reader.getInt();
                dia.count = reader.getInt();
                dia.cost = reader.getInt();
                dia.detail = reader.readString();
                dia.first_reward = reader.getInt();
                dia.reward_detail = reader.readString();
                //得到的东西
                Game_Data.shop_diamon.Add(dia.id, dia);
                reader.recordEnd();
            }
            // The same counter variable is reused for the second list, which follows the last
            // product record.
            diamonCount = reader.getInt();
            for (int i = 0; i < diamonCount; i++)
            {
                reader.recordBegin();
                int id = reader.getInt();
                bool isBuyed = Convert.ToBoolean(reader.getByte());
                // Each id is looked up among the products added in the first pass.
                // Convert.ToBoolean maps a byte of 0 to false and any other value to true.
                Game_Data.shop_diamon[id].isFirst = isBuyed;
                reader.recordEnd();
            }
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
