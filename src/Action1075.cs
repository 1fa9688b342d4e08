/*
 * Sends action 1075 with one integer field "select" from the caller's parameters and stores the
 * reply's single string under "MSG" in a new result.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1075: GameAction
{
    private ActionResult actionResult;

    public Action1075()
        : base(1075)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("select", actionParam.Get<int>("select"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["MSG"] = reader.readString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
