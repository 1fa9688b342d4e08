/*
 * Sends an index, a god ID and an IsClear value, all int32 values taken from actionParam; the
 * reply is not decoded.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1016 : GameAction
    {
        ActionResult actionResult;
        public Action1016()
            : base(1016)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {

            writer.writeInt32("Index", actionParam.Get<int>("Index"));
            writer.writeInt32("GodId", actionParam.Get<int>("GodId"));
            // IsClear is sent as an integer, not a boolean, so callers store it in actionParam as
            // an int.
            writer.writeInt32("IsClear", actionParam.Get<int>("IsClear"));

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
