/*
 * Sends a DiamondID from actionParam and leaves the reply unread.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1035 : GameAction
    {
        ActionResult actionResult;
        public Action1035()
            : base(1035)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            // This is the only request field; the caller stores DiamondID in actionParam as an
            // int.
            writer.writeInt32("DiamondID",actionParam.Get<int>("DiamondID"));  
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
