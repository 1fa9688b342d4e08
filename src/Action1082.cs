/*
 * Sends a level selection as action 1082, writing "BigLevel", "SmallLevel" and "Difficulty" as
 * integers in that order, the same fields as actions 1054, 1066 and 1068; the reply body is not
 * decoded.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1082 : GameAction
{
    private ActionResult actionResult;

    public Action1082()
        : base(1082)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("BigLevel", actionParam.Get<int>("BigLevel"));
        writer.writeInt32("SmallLevel", actionParam.Get<int>("SmallLevel"));
        writer.writeInt32("Difficulty", actionParam.Get<int>("Difficulty"));
    }

    protected override void DecodePackage(NetReader reader)
    {

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
