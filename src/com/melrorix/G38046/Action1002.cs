/*
 * Asks the server for a passport tied to this device by sending only the device ID, and returns
 * the passport ID and password from the reply. Nothing is written to GameSetting here, so a caller
 * that wants to keep the values reads them from GetResponseData and stores them itself.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using System.Runtime.Serialization;
namespace com.melrorix.G38046
{
    /// <summary>
    /// 自动登录验证通信证
    /// </summary>
    public class Action1002 : GameAction
    {
        ActionResult actionResult;
        public Action1002()
            : base(1002)
        {
        }
        /// <summary>
        /// 数据接受类型
        /// </summary>
        [DataContract(Name = "Action1002")]
        public class Passport
        {

            /// <summary>
            /// 通行证ID
            /// </summary>
            [DataMember(Order = 0)]
            public string PassportId { get; set; }
            /// <summary>
            /// 通行证密码
            /// </summary>
            [DataMember(Order = 1)]
            public string Password { get; set; }
        }
        //联网Action发送数据
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            writer.writeString("Handler", "Passport");
            writer.writeString("DeviceID", GameSetting.Instance.DeviceID);
        }

        //联网Action处理返回数据
        protected override void DecodePackage(NetReader reader)
        {
            // A new ActionResult is built for each reply, so GetResponseData returns only the most
            // recently decoded passport.
            actionResult = new ActionResult();
            Passport passport = reader.readValue<Passport>();
            actionResult["PassportId"] = passport.PassportId;
            actionResult["Password"] = passport.Password;
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }

    }

}
