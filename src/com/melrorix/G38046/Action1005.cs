/*
 * Sends a proposed role name together with the retail and passport IDs, and hands the whole reply
 * to the inherited getRoleInfos.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
namespace com.melrorix.G38046
{
    /// <summary>
    ///创角检验可用角色名称
    /// </summary>
    public class Action1005 : BaseAction
    {
        ActionResult actionResult;
        public Action1005()
            : base(1005)
        {
        }

        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            // The name comes from the "roleName" entry of actionParam, which the caller sets
            // before sending.
            writer.writeString("UserName", actionParam.Get<string>("roleName"));
            writer.writeString("RetailID", GameSetting.Instance.RetailID);
            writer.writeString("PassportId", GameSetting.Instance.Pid);
        }

        //联网Action处理返回数据
        protected override void DecodePackage(NetReader reader)
        {
            // Nothing in this class fills actionResult; the reply is read only through
            // getRoleInfos.
            getRoleInfos(reader);
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
