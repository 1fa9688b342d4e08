/*
 * Sends one role name from actionParam and reads nothing from the reply.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    /// <summary>
    ///删好友
    /// </summary>
    public class Action1022 : GameAction
    {
        ActionResult actionResult;
        public Action1022()
            : base(1022)
        {
        }
        
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            // This is the same Name field Action1021 sends, so the two requests differ only in
            // their action id.
            writer.writeString("Name", actionParam.Get<string>("Name"));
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
