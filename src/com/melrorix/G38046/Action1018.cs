/*
 * Requests the player's totems with an empty body and replaces roleData.TotemDatas with the list
 * from the reply. Each record holds a totem ID and its count, and the records are keyed by ID.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;
using Model.DataModel;

namespace com.melrorix.G38046
{
    public class Action1018 : GameAction
    {
        ActionResult actionResult;
        public Action1018()
            : base(1018)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
        }
        protected override void DecodePackage(NetReader reader)
        {
            Dictionary<int, TotemData> totemlist = new Dictionary<int, TotemData>();
            // The first integer is the record count. A count of zero produces an empty dictionary,
            // which still replaces the old one.
            int totemType = reader.getInt();
            for (int i = 0; i < totemType; i++)
            {
                TotemData totemData = new TotemData();
                reader.recordBegin();
                totemData.ID = reader.getInt();
                totemData.Count = reader.getInt();
                reader.recordEnd();
                // Dictionary.Add throws on a repeated totem ID, which aborts decoding before
                // TotemDatas is assigned.
                totemlist.Add(totemData.ID, totemData);
            }
            GameSetting.Instance.roleData.TotemDatas = totemlist;
        }

        //联网Action处理返回数据
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
