/*
 * Requests one page of mail with "PageIndex" and "PageSize" and rebuilds the shared
 * Game_Data.mail_date collection from the reply, one Mail_Data per record keyed by its id.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;
using LitJson;
using System;

public class Action1051: GameAction
{
    private ActionResult actionResult;

    public Action1051()
        : base(1051)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("PageIndex", actionParam.Get<int>("PageIndex"));
        writer.writeInt32("PageSize", actionParam.Get<int>("PageSize"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        // The shared collection is emptied before decoding, so afterwards it holds only the mails
        // of the latest page.
        Game_Data.mail_date.Clear();
        int temp = reader.getInt();

        for (int i = 0; i < temp; i++)
        {
            Mail_Data data = new Mail_Data();
            reader.recordBegin();
            data.id = reader.getInt();
            data.content = reader.readString();
            data.attach = reader.readString();
            data.time = reader.getDateTime();
            data.sender = reader.readString();
            // The title is set from the sender string rather than from a separate field in the
            // reply.
            data.title = data.sender;
            // Any nonzero byte becomes true; 0 becomes false.
            data.isReward = Convert.ToBoolean(reader.getByte());
            reader.recordEnd();

            Game_Data.mail_date.Add(data.id, data);
        }

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
