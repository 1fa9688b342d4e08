/*
 * Sends a hero ID and a count from actionParam, reads back one integer, stores it as "MSG", and
 * logs it as the total skill points.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1010 : GameAction
    {
        ActionResult actionResult;
        public Action1010()
            : base(1010)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {

            writer.writeInt32("HeroId", actionParam.Get<int>("HeroId"));
            writer.writeInt32("Count", actionParam.Get<int>("Count"));

        }

        //联网Action处理返回数据
        protected override void DecodePackage(NetReader reader)
        {
            actionResult = new ActionResult();
            // MSG holds an integer here, unlike the string MSG entries in Action1028, Action1036
            // and Action1043, so callers must read it as an int.
            int MSG = reader.getInt();
            actionResult["MSG"] = MSG;  
            Common.log("总技能点" + MSG);
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
