/*
 * Sends a land ID and reads one message string from the reply into actionResult under "MSG".
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1028 : GameAction
    {
        ActionResult actionResult;
        public Action1028()
            : base(1028)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            // LandId is the only field, using the same IDs that Action1029 reads for each land.
            writer.writeInt32("LandId", actionParam.Get<int>("LandId"));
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
