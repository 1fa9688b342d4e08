/*
 * Sends a hero ID and a new name string from actionParam; the reply is not decoded.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1013 : GameAction
    {
        ActionResult actionResult;
        public Action1013()
            : base(1013)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {

            writer.writeInt32("HeroId", actionParam.Get<int>("HeroId"));
            // The string field is keyed "name" in lower case on both the actionParam side and the
            // wire, while HeroId keeps its capitalised key.
            writer.writeString("name", actionParam.Get<string>("name"));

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
