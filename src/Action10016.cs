/*
 * Logs in with the device, platform and retail credentials held in GameSetting, then reads back a
 * login token, passport ID and user ID. SendParameter takes every field from GameSetting and
 * ignores actionParam. DecodePackage writes the reply into actionResult and back into GameSetting,
 * pushes the user ID into NetWriter, and then rebuilds the heartbeat.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using System.Runtime.Serialization;
using ProtoBuf;
using P31RestKit;
using com.melrorix.G38046;
/// <summary>
  /// 登录背景服务器
  /// </summary>
public class Action10016 : BaseAction
{
    ActionResult actionResult;

    /// <summary>
    /// Passes action id 1004 to BaseAction.
    /// </summary>
    public Action10016()
        : base(1004)
    {
    }
    /// <summary>
    /// Reply shape holding a token, a passport ID and a user ID, marked for the data-contract
    /// serializer with member orders 0 to 2.
    /// </summary>
    [DataContract(Name = "Action10016")]
    public class UserToken
    {

        /// <summary>
        /// 用户登陆Token
        /// </summary>
        [DataMember(Order = 0)]
        public string Token { get; set; }
        /// <summary>
        /// 通行证ID
        /// </summary>
        [DataMember(Order = 1)]
        public string PassportId { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        [DataMember(Order = 2)]
        public string UserId { get; set; }

    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        string password = GameSetting.Instance.Password;
        writer.writeString("Handler", "Login");
        writer.writeInt32("MobileType", GameSetting.Instance.MobileType);
        writer.writeString("DeviceID", GameSetting.Instance.DeviceID);

        writer.writeString("RetailID", GameSetting.Instance.RetailID);
        // RetailUser and RetailToken come from the MI_UID and MI_Session settings, not from
        // actionParam.
        writer.writeString("RetailUser", GameSetting.Instance.MI_UID);
        writer.writeString("RetailToken", GameSetting.Instance.MI_Session);
    }

 //联网Action处理返回数据
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        // The reply is decoded as Action1004.UserToken, not as the nested type declared above.
        Action1004.UserToken userToken = reader.readValue<Action1004.UserToken>();
        actionResult["Token"] = userToken.Token;
        actionResult["PassportId"] = userToken.PassportId;
        actionResult["UserId"] = userToken.UserId;
        // GameSetting keeps these values for later requests: Action1007 sends UserToken, and
        // Action1003 and Action1005 send Pid.
        GameSetting.Instance.UserId = userToken.UserId;
        GameSetting.Instance.UserToken = userToken.Token;
        GameSetting.Instance.Pid = userToken.PassportId;

        // ulong.Parse throws if the user ID is not a plain unsigned integer, so a malformed reply
        // stops here before the heartbeat is rebuilt.
        NetWriter.setUserID(ulong.Parse(actionResult["UserId"].ToString()));
        Net.Instance.ReBuildHearbeat();
    }
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
