/*
 * Decodes action 10010's reply, a byte flag and a time string, into one "status|time" string
 * stored under "MSG".
 */
using System;


public class Action10010 : GameAction
{
    private ActionResult actionResult;

    public Action10010()
        : base(10010)
    { }
    
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("GameID", 1);
    }
    protected override void DecodePackage(NetReader reader)
    {

        bool is_answer = Convert.ToBoolean(reader.getByte());
        string time = reader.readString();

        // The flag maps inversely: a nonzero byte gives status 0 and a zero byte gives 1, so a
        // reply of 1 and "t" yields "0|t".
        int status = is_answer ? 0 : 1;

        string und_info = status + "|" + time;

        actionResult = new ActionResult();
        actionResult["MSG"] = und_info;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
