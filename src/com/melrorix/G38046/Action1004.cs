/*
 * Sends the login request with the device and passport values held in GameSetting, then reads the
 * reply into a UserToken. Its three values are copied into an ActionResult for the caller and
 * written back into GameSetting. GetResponseData returns null until DecodePackage has run.
 */
using System.Runtime.Serialization;
namespace com.melrorix.G38046
{
    /// <summary>
    /// 账号登录: logs the passport held in GameSetting (Pid and the encoded Password) in to the
    /// account server and keeps the token it returns.
    /// </summary>
    public class Action1004 : GameAction
    {
        ActionResult actionResult;
        public Action1004()
            : base(ActionIDDefine.LoginAccountServer)
        {
        }

        /// <summary>
        /// The DataMember orders put Token first, PassportId second and UserId third when the reply
        /// is read.
        /// </summary>
        [DataContract(Name = "Action1004")]
        public class UserToken
        {
            [DataMember(Order = 0)]
            public string Token { get; set; }
            [DataMember(Order = 1)]
            public string PassportId { get; set; }
            [DataMember(Order = 2)]
            public string UserId { get; set; }
        }

        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            writer.writeString("Handler", "Login");
            writer.writeInt32("MobileType", GameSetting.Instance.MobileType);
            writer.writeString("PassportId", GameSetting.Instance.Pid);
            writer.writeString("Password", GameSetting.Instance.Password);
            writer.writeString("DeviceID", GameSetting.Instance.DeviceID);
            writer.writeString("RetailID", GameSetting.Instance.RetailID);
        }

        protected override void DecodePackage(NetReader reader)
        {
            actionResult = new ActionResult();
            UserToken userToken = reader.readValue<UserToken>();
            actionResult["Token"] = userToken.Token;
            actionResult["PassportId"] = userToken.PassportId;
            actionResult["UserId"] = userToken.UserId;
            // Overwrites GameSetting with the reply, so Pid now holds the PassportId the server
            // returned.
            GameSetting.Instance.UserId = userToken.UserId;
            GameSetting.Instance.UserToken = userToken.Token;
            GameSetting.Instance.Pid = userToken.PassportId;
            // UserId must be a decimal number that fits a ulong, so "10023" gives 10023; any other
            // text makes ulong.Parse throw after GameSetting has already been updated.
            NetWriter.setUserID(ulong.Parse(userToken.UserId));
        }

        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
