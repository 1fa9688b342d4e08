/*
 * Sends action 1053 with one integer "ID" from the caller's parameters; the reply body is not
 * decoded and nothing shared is changed.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1053: GameAction
{
    private ActionResult actionResult;

    public Action1053()
        : base(1053)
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
