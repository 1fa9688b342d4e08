/*
 * Logs in with the stored token and reads back a session ID, user ID, guide ID and passport ID.
 * DecodePackage stores the user ID and session ID in NetWriter. When the guide ID is 0, it goes on
 * to read role data from the same reply through getRoleInfos.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
namespace com.melrorix.G38046
{
    public class Action1007 : BaseAction
    {
        ActionResult actionResult;
        public Action1007()
            : base(1007)
        {
        }

        public class UserToken
        {
            public string Token { get; set; }
            public string PassportId { get; set; }
            public string UserId { get; set; }
        }

        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            string password = GameSetting.Instance.Password;
            writer.writeInt32("MobileType", GameSetting.Instance.MobileType);
            // This is the token saved in GameSetting by Action1003 or Action10016, so one of those
            // is expected to have run first.
            writer.writeString("Token", GameSetting.Instance.UserToken);
            writer.writeString("DeviceID", GameSetting.Instance.DeviceID);
            writer.writeString("RetailID", GameSetting.Instance.RetailID);
        }

        //联网Action处理返回数据
        protected override void DecodePackage(NetReader reader)
        {
            actionResult = new ActionResult();
            // Reads follow the reply's field order: session, user, guide, passport. Reordering
            // them would misalign every later read.
            actionResult["SessionID"] = reader.readString();
            actionResult["UserID"] = reader.readString();
            actionResult["GuideID"] = reader.getInt();
            actionResult["PassportId"] = reader.readString();
            // ulong.Parse throws if UserID is not an unsigned integer, and the session ID is then
            // never set.
            NetWriter.setUserID(ulong.Parse(actionResult["UserID"].ToString()));
            NetWriter.setSessionID(actionResult.Get<string>("SessionID"));
            // Only a guide ID of 0 leads on to getRoleInfos; any other value ends decoding after
            // the passport ID.
            if (actionResult.Get<int>("GuideID") == 0)
            {
                getRoleInfos(reader);
            }
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
