/*
 * Sends action 1056 with two integers, "ID" then "HeroId", taken from the caller's parameters in
 * that order; the reply body is not decoded here.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1056: GameAction
{
    private ActionResult actionResult;

    public Action1056()
        : base(1056)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("ID", actionParam.Get<int>("ID"));
        writer.writeInt32("HeroId", actionParam.Get<int>("HeroId"));
    }

    protected override void DecodePackage(NetReader reader)
    {

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
