/*
 * Sends a single GodId from actionParam and ignores the reply body, so GetResponseData has no
 * decoded result.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1015 : GameAction
    {
        ActionResult actionResult;
        public Action1015()
            : base(1015)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            // This is the only request field; the caller puts "GodId" into actionParam as an int
            // before sending.
            writer.writeInt32("GodId", actionParam.Get<int>("GodId"));

        }

        //联网Action处理返回数据
        protected override void DecodePackage(NetReader reader)
        {

        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
