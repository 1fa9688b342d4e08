/*
 * Sends a totem type and a count from actionParam; the reply is not decoded and no result is kept.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1019 : GameAction
    {
        ActionResult actionResult;
        public Action1019()
            : base(1019)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            // TotemType here is a request parameter, separate from the record count that
            // Action1018 reads into a local variable of the same name.
            writer.writeInt32("TotemType", actionParam.Get<int>("TotemType"));
            writer.writeInt32("Count", actionParam.Get<int>("Count"));
        }

        protected override void DecodePackage(NetReader reader)
        {

        }

        //联网Action处理返回数据
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
