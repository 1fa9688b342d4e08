/*
 * Sends action 1064 with no fields and puts the reply into a new result: the leading integer under
 * "mins", then the following string under "MSG", read in that order.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1064: GameAction
{
    private ActionResult actionResult;

    public Action1064()
        : base(1064)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {

    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["mins"] = reader.getInt();
        actionResult["MSG"] = reader.readString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
