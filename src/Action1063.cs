/*
 * Sends action 1063 with one string field "HeroIds" taken as-is from the caller's parameters; the
 * reply body is not decoded here.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1063: GameAction
{
    private ActionResult actionResult;

    public Action1063()
        : base(1063)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("HeroIds", actionParam.Get<string>("HeroIds"));
    }

    protected override void DecodePackage(NetReader reader)
    {

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
