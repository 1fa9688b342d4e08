/*
 * Sends an item ID and reads back one message string into actionResult under "MSG".
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    /// <summary>
    /// 购买黑店的物品
    /// </summary>
    public class Action1036 : GameAction
    {
        ActionResult actionResult;
        public Action1036()
            : base(1036)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            // ID is the only request field, read from actionParam as an int.
            writer.writeInt32("ID", actionParam.Get<int>("ID"));
          
        }
        protected override void DecodePackage(NetReader reader)
        {
            // A new result is built for each reply, so GetResponseData holds only the latest
            // message.
            actionResult = new ActionResult();
            string MSG = reader.readString();
            actionResult["MSG"] = MSG;
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
