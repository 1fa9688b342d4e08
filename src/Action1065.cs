/*
 * Sends action 1065 with one string field "ResourcesIds" passed through from the caller's
 * parameters; no reply data is decoded or stored.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1065: GameAction
{
    private ActionResult actionResult;

    public Action1065()
        : base(1065)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("ResourcesIds", actionParam.Get<string>("ResourcesIds"));
    }

    protected override void DecodePackage(NetReader reader)
    {

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
