/*
 * Sends action 1052 with one integer "ID" from the caller's parameters; the reply body is not
 * decoded and nothing shared is changed.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1052: GameAction
{
    private ActionResult actionResult;

    public Action1052()
        : base(1052)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("ID", actionParam.Get<int>("ID"));
    }

    protected override void DecodePackage(NetReader reader)
    {

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
