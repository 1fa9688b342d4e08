/*
 * Sends one Name string from actionParam. DecodePackage has an empty body, so the reply is ignored
 * and no result is built.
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
    /// 英雄镇守弃阵
    /// </summary>
    public class Action1024 : GameAction
    {
        ActionResult actionResult;
        public Action1024()
            : base(1024)
        {
        }
        //从服务器获取到数据，发送给服务器
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            // This is the single request field; the caller must put "Name" into actionParam.
            writer.writeString("Name", actionParam.Get<string>("Name"));
            
        }
        //从服务器获取到数据，客户端处理返回的数据
        protected override void DecodePackage(NetReader reader) { }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
