/*
 * Sends a number "No" from actionParam and reads back one message string into actionResult under
 * "MSG".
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
    /// 领江神退伍奖励
    /// </summary>
    public class Action1043 : GameAction
    {
        ActionResult actionResult;
        public Action1043()
            : base(1043)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            writer.writeInt32("No",actionParam.Get<int>("No"));
        }
        protected override void DecodePackage(NetReader reader)
        {
           
            // A new result is built for each reply; MSG is a string here, read with readString.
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
