/*
 * Sends a resource type and a count from actionParam as two int32 fields. DecodePackage reads
 * nothing, so no result is built.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1014 : GameAction
    {
        ActionResult actionResult;
        public Action1014()
            : base(1014)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            // ResType and Count are read from actionParam keys with the same names and written in
            // that order.
            writer.writeInt32("ResType", actionParam.Get<int>("ResType"));
            writer.writeInt32("Count", actionParam.Get<int>("Count"));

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
