/*
 * Registers a passport using the ID and password already held in GameSetting, then stores the
 * returned token and user ID. SendParameter reads only GameSetting and fixed values. DecodePackage
 * writes the reply into actionResult, into GameSetting.UserId and UserToken, and into NetWriter's
 * user ID. Pid and Password must therefore be set before this action runs.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using System.Runtime.Serialization;
namespace com.melrorix.G38046
{
    /// <summary>
    ///通行证注册
    /// </summary>
    public class Action1003 : GameAction
    {
        ActionResult actionResult;
        public Action1003()
            : base(1003)
        {
        }

        /// <summary>
        /// Reply shape: the login token and the user ID, with data-contract orders 0 and 1. No
        /// passport ID comes back, so GameSetting.Pid stays as it was sent.
        /// </summary>
        [DataContract(Name = "Action1003")]
        public class UserToken
        {
            /// <summary>
            /// 登陆Token
            /// </summary>
            [DataMember(Order = 0)]
            public string Token { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            [DataMember(Order = 1)]
            public string UserId { get; set; }
        }

        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            writer.writeString("Handler", "Regist");
            writer.writeString("DeviceID", GameSetting.Instance.DeviceID);
            writer.writeInt32("MobileType", GameSetting.Instance.MobileType);
            writer.writeString("PassportId", GameSetting.Instance.Pid);
            writer.writeString("Password",  GameSetting.Instance.Password);

            writer.writeString("RetailID", GameSetting.Instance.RetailID);
            writer.writeString("RetailUser", string.Empty);
            // IsCustom is sent as the string "true", not as a boolean, and RegisterCode is a fixed
            // literal.
            writer.writeString("IsCustom", "true");
            writer.writeString("RegisterCode", "PritaTec");
        }
        protected override void DecodePackage(NetReader reader)
        {
            actionResult = new ActionResult();
            UserToken userToken = reader.readValue<UserToken>();
            actionResult["Token"] = userToken.Token;
            actionResult["UserId"] = userToken.UserId;
            GameSetting.Instance.UserId = userToken.UserId;
            GameSetting.Instance.UserToken = userToken.Token;
            // ulong.Parse throws on a user ID that is not an unsigned integer. By that point
            // GameSetting already holds the new token and user ID.
            NetWriter.setUserID(ulong.Parse(actionResult["UserId"].ToString()));
        }

        public override ActionResult GetResponseData()
        {
            return actionResult;
        }

    }

}
