/*
 * Sends an empty request and reads one integer from the reply into actionResult under "fish_id".
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1045 : GameAction
    {
        ActionResult actionResult;
        public Action1045()
            : base(1045)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
        }
        protected override void DecodePackage(NetReader reader)
        {
            // Only this integer is read, and a new result replaces the previous one on each reply.
            actionResult = new ActionResult();
            actionResult["fish_id"] = reader.getInt();
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
