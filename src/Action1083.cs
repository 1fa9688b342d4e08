/*
 * Sends action 1083 with two integers, "ID" then "SubID", taken from the caller's parameters in
 * that order; the reply body is not decoded here.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1083: GameAction
{
    private ActionResult actionResult;

    public Action1083()
        : base(1083)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("ID", actionParam.Get<int>("ID"));
        writer.writeInt32("SubID", actionParam.Get<int>("SubID"));
    }

    protected override void DecodePackage(NetReader reader)
    {

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
