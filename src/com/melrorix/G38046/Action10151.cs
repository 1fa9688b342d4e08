/*
 * Sends a god ID and a faith amount, both taken from actionParam, under action id 10151; the reply
 * body is not read.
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
    /// 增加信仰
    /// </summary>
    public class Action10151 : GameAction
    {
        ActionResult actionResult;
        public Action10151()
            : base(10151)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            // GodId is the same field Action1015 sends, and Faith is written after it as a second
            // int32.
            writer.writeInt32("GodId", actionParam.Get<int>("GodId"));
            writer.writeInt32("Faith", actionParam.Get<int>("Faith"));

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
