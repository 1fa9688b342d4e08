/*
 * Sends an empty request under action id 1030 and leaves the reply unread.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;
using Model.DataModel;

namespace com.melrorix.G38046
{
    public class Action1030 : GameAction
    {
        ActionResult actionResult;
        public Action1030()
            : base(1030)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
        }

        /// <summary>
        /// No reply field is read, so actionResult is never assigned and GetResponseData returns
        /// null.
        /// </summary>
        protected override void DecodePackage(NetReader reader) { }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
