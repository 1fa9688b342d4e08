/*
 * Loads incoming friend requests into Game_Data.friends_apply_list. For each record the reply
 * holds an ID, a role name and an age in seconds, which becomes a creation time. Names already in
 * Game_Data.friends_list are skipped, but every record is still logged.
 */
using System;
using Model.DataModel;

public class Action1093 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1093()
        : base(ActionIDDefine.GetFriendRequests)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    // 接收包
    protected override void DecodePackage(NetReader reader)
    {
        Game_Data.friends_apply_list.Clear();

        int mailCount = reader.getInt();

        for (int i = 0; i < mailCount; ++i)
        {
            reader.recordBegin();

            FriendsData mail = new FriendsData();
            mail.Id = reader.getInt();
            mail.RoleName = reader.readString();
            // The reply carries no head image, so a fixed value is filled in.
            mail.HeadImg = "1";
            double offsetSeconds = reader.getDouble();
            if (offsetSeconds > 2147483648.0)
                offsetSeconds = 2147483648.0;

            // Subtracting the capped age back-dates the request; an age of 3600 gives a CreateTime
            // one hour before now.
            mail.CreateTime = System.DateTime.Now.AddSeconds(-offsetSeconds);
            reader.recordEnd();
            if (!Game_Data.friends_list.ContainsKey(mail.RoleName))
                Game_Data.friends_apply_list.Add(mail.Id, mail);
            Common.log("ID:" + mail.Id + " RequestName:" + mail.RoleName + " CreateTime:" + mail.CreateTime);
        }
    }

    // 获取协议回传的数据
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
