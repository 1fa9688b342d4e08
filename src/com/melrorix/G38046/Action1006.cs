/*
 * Forwards a handler name, a passport ID and a password, all taken from actionParam; the reply
 * body is not read.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
namespace com.melrorix.G38046
{
    public class Action1006 : GameAction
    {
        ActionResult actionResult;
        public Action1006()
            : base(1006)
        {
        }

        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            // The handler name also comes from the caller, so the caller decides which handler the
            // server receives. Each value is written under the same key it is read from.
            writer.writeString("Handler", actionParam.Get<string>("Handler"));
            writer.writeString("PassportId", actionParam.Get<string>("PassportId"));
            writer.writeString("Password", actionParam.Get<string>("Password"));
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
