/*
 * Polls the server for notification flags and global settings. Counts, flags and remaining seconds
 * go into a fresh ActionResult. Rates, enabled gods, gallery masks and the chat channel key are
 * written to static Define fields. The reader is sequential, so the fields must be read in exactly
 * this order.
 */
using System;
using Model.DataModel;

public class Action1104 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1104()
        : base(ActionIDDefine.GetNotice)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    // 接收包
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        int redPointCount;
        redPointCount = reader.getInt();
        actionResult["REMAIN"] = redPointCount;

        bool signShow;
        // Each flag is a single byte; Convert.ToBoolean maps 0 to false and any other value to
        // true.
        signShow = Convert.ToBoolean(reader.getByte());

        actionResult["HASSIGNIN"] = signShow;

        bool newMail;
        newMail = Convert.ToBoolean(reader.getByte());
        actionResult["HASNEWMAIL"] = newMail;

        bool newFriendReuqet;
        newFriendReuqet = Convert.ToBoolean(reader.getByte());
        actionResult["HASNEWFRIEND"] = newFriendReuqet;

        int maintanTimer = reader.getInt();
        actionResult["MAINTAINTIMER"] = maintanTimer;

        double areanOpenRemain = reader.getDouble();
        if (areanOpenRemain > 2147483648.0)
            areanOpenRemain = 2147483648.0;
        // Stored as capped seconds rather than a DateTime, unlike the shop refresh time.
        actionResult["AREANREMAIN"] = areanOpenRemain;

        double marketOpenRemain = reader.getDouble();
        if (marketOpenRemain > 2147483648.0)
            marketOpenRemain = 2147483648.0;
        actionResult["MARKETREMAIN"] = marketOpenRemain;

        Define.reborn_rate = reader.getInt();

        Define.double_rate = reader.getInt();
        Define.enable_gods = String_Tool.prase_to_int_list(reader.readString(), '|');
        Define.hero_gallery = reader.getLong();
        if (Define.hero_gallery <= 0)
            Define.hero_gallery = 1;
        Define.god_gallery = reader.getLong();
        Define.boss_gallery = reader.getLong();
        Define.chat_world_channel_key = reader.readString();

        // The god_gallery value read above is replaced by a mask built from enable_gods. The read
        // is still needed so the reader stays aligned for the chat key.
        Define.god_gallery = 0L;
        foreach (int god_type_id in Define.enable_gods)
        {
            // God type N sets bit N-1, so enable_gods of 1|3 gives 1 + 4 = 5.
            Define.god_gallery |= 1L << (god_type_id - 1);
        }
    }

    // 获取协议回传的数据
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
