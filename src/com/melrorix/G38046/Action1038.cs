/*
 * Sends one ID from actionParam and does not read the reply.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1038 : GameAction
    {
        ActionResult actionResult;
        public Action1038()
            : base(1038)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            // The request has the same shape as Action1036's, but under a different action id, and
            // no MSG is read back.
            writer.writeInt32("ID", actionParam.Get<int>("ID"));  
        }
        protected override void DecodePackage(NetReader reader)
        {
          
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
