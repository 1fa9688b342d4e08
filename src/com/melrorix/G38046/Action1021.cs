/*
 * Sends a role name and reads back that role's name and head image, both strings, into the
 * RoleName and HeadImg entries.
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
    ///加好友
    /// </summary>
    public class Action1021 : GameAction
    {
        ActionResult actionResult;
        public Action1021()
            : base(1021)
        {
        }
        
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            // The name is the only request field, taken from the actionParam key "Name".
            writer.writeString("Name", actionParam.Get<string>("Name"));
        }

        //联网Action处理返回数据
        protected override void DecodePackage(NetReader reader)
        {
            actionResult = new ActionResult();
            // The reply order is name, then image. RoleName stores the name as the server returns
            // it, not the one the caller sent.
            string roleName = reader.readString();
            string headImg = reader.readString();
            actionResult["RoleName"] = roleName ;
            actionResult["HeadImg"] = headImg;
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
