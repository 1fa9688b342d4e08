/*
 * Sends a hero ID and an EvoluteToType value from actionParam as int32 fields; the reply body is
 * not read and no result is built.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1011 : GameAction
    {
        ActionResult actionResult;
        public Action1011()
            : base(1011)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {

            // Both values are read from actionParam with Get<int> and written in the order HeroId,
            // then EvoluteToType.
            writer.writeInt32("HeroId", actionParam.Get<int>("HeroId"));
            writer.writeInt32("EvoluteToType", actionParam.Get<int>("EvoluteToType"));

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
