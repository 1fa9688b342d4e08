/*
 * Sends action 1058 with "win" then "ID" and stores the reply's single integer, converted to text,
 * under "MSG" in a new result; a reply of 1 gives "1".
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1058: GameAction
{
    private ActionResult actionResult;

    public Action1058()
        : base(1058)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("win", actionParam.Get<int>("win"));
        writer.writeInt32("ID", actionParam.Get<int>("ID"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        int result = reader.getInt();
        actionResult = new ActionResult();
        actionResult["MSG"] = result.ToString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
