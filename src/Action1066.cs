/*
 * Sends a level selection as action 1066, writing "BigLevel", "SmallLevel" and "Difficulty" as
 * integers in that order, and stores the reply's single string under "MSG" in a new result for
 * GetResponseData.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1066 : GameAction
{
    private ActionResult actionResult;

    public Action1066()
        : base(1066)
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
        actionResult = new ActionResult();
        actionResult["MSG"] = reader.readString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
