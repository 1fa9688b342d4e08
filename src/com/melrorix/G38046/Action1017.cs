/*
 * Sends the HeadImg string from actionParam and reads nothing back.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1017 : GameAction
    {
        ActionResult actionResult;
        public Action1017()
            : base(1017)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {

            // The value is passed through exactly as the caller stored it in actionParam, with no
            // conversion.
            writer.writeString("HeadImg", actionParam.Get<string>("HeadImg"));
        }
        protected override void DecodePackage(NetReader reader) {}
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
