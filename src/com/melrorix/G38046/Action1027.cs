/*
 * Sends a land ID and a seed ID from actionParam as int32 fields and does not read the reply.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1027 : GameAction
    {
        ActionResult actionResult;
        public Action1027()
            : base(1027)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            // This is the same LandId and SeedId pair that Action1029 reads back for each land
            // record.
            writer.writeInt32("LandId",actionParam.Get<int>("LandId"));
            writer.writeInt32("SeedId", actionParam.Get<int>("SeedId"));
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
