/*
 * Sends three integers from actionParam, HeroId, ID and ToteIndex, and reads nothing back from the
 * reply.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1012 : GameAction
    {
        ActionResult actionResult;
        public Action1012()
            : base(1012)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {

            // Each value goes out as an int32 field under the same name as its actionParam key, so
            // callers must use exactly these keys.
            writer.writeInt32("HeroId", actionParam.Get<int>("HeroId"));
            writer.writeInt32("ID", actionParam.Get<int>("ID"));
            writer.writeInt32("ToteIndex", actionParam.Get<int>("ToteIndex"));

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
