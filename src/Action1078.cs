/*
 * Sends action 1078 with one integer field "select" taken from the caller's parameters, then reads
 * the single string the reply carries.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1078: GameAction
{
    private ActionResult actionResult;

    public Action1078()
        : base(1078)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("select", actionParam.Get<int>("select"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        string result = reader.readString();

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
