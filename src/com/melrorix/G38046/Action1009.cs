/*
 * Sends an empty request and reads a single integer from the reply into the "HeroId" result entry.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
namespace com.melrorix.G38046
{
    public class Action1009 : GameAction
    {
        ActionResult actionResult;
        public Action1009()
            : base(1009)
        {
        }
       protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {

        }
     
        protected override void DecodePackage(NetReader reader)
        {
            // A fresh ActionResult is built for each reply. Only this one integer is read, and
            // anything after it in the reply is left unread.
            actionResult = new ActionResult();
            int index = reader.getInt();
            actionResult["HeroId"] = index;
        }

        //联网Action处理返回数据
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
