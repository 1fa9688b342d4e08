/*
 * Requests one page of the friend list and rebuilds Game_Data.friends_list from the reply, keyed
 * by role name. Each record gives a name, a head image and a count of seconds, which is turned
 * into the last login time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    /// <summary>
    ///好友列表
    /// </summary>
    public class Action1023 : GameAction
    {
        ActionResult actionResult;
        public Action1023()
            : base(1023)
        {
        }

        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            // PageIndex and PageSize come from actionParam and are sent without any range check.
            writer.writeInt32("PageIndex", actionParam.Get<int>("PageIndex"));
            writer.writeInt32("PageSize", actionParam.Get<int>("PageSize"));
        }

        //联网Action处理返回数据
        protected override void DecodePackage(NetReader reader)
        {
            int friendsList = reader.getInt();
            // The list is cleared before the loop, so afterwards it holds only the friends on this
            // page.
            Game_Data.friends_list.Clear();
            for (int j = 0; j < friendsList; j++)
            {
                Model.DataModel.FriendsData friendData = new Model.DataModel.FriendsData();
                reader.recordBegin();
                friendData.RoleName = reader.readString();
                friendData.HeadImg = reader.readString();

                // The value is seconds since the last login. Values above 2147483648 are capped; a
                // negative value is left unchanged and yields a time after now.
                double LoginTime = reader.getDouble();
                if (LoginTime > 2147483648d)
                {
                    LoginTime = 2147483648d;
                }
                // The seconds are subtracted from the current time: for example, 3600 gives a
                // login time one hour before decoding.
                friendData.LoginDateTime = DateTime.Now.AddSeconds(-LoginTime);
                reader.recordEnd();
                Game_Data.friends_list.Add(friendData.RoleName, friendData);
            }
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
