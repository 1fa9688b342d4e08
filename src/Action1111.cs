/*
 * Loads announcements into Game_Data.game_notice after clearing it. Each record carries an index
 * used as its key, a title, content and a date string. Only the part of the date before the first
 * space is kept; with no space, the whole string is kept.
 */
using System;



public class Action1111 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1111()
        : base(ActionIDDefine.GetAnnouncements)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    // 接收包
    protected override void DecodePackage(NetReader reader)
    {
        Game_Data.game_notice.Clear();

        int count = reader.getInt();
        for (int i = 0; i < count; ++i)
        {
            Game_Notice notice = new Game_Notice();

            reader.recordBegin();
            notice.index = reader.getInt();
            notice.title = reader.readString();
            notice.content = reader.readString().Replace("\\u3000", "\u3000");
            string dateStr = reader.readString();
            string[] timeStr = dateStr.Split(' ');
            notice.date = timeStr[0];
            Game_Data.game_notice.Add(notice.index, notice);
            reader.recordEnd();
        }
    }

    // 获取协议回传的数据
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
