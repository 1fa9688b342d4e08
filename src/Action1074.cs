/*
 * Sends action 1074 with no fields and places the reply's id, a past timestamp and a finished
 * value under "ID", "LastTime" and "IsFinished" in a new result.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;
using System;

public class Action1074: GameAction
{
    private ActionResult actionResult;

    public Action1074()
        : base(1074)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        int _id = reader.getInt();
        double LeftTime = reader.getDouble();

        // The seconds are capped at 2^31 before subtracting, so the result stays inside the
        // DateTime range; 60 gives now minus one minute.
        if (LeftTime > 2147483648d)
            LeftTime = 2147483648d;

        DateTime _time = DateTime.Now.AddSeconds(-LeftTime);

        // IsFinished stays an integer and is not turned into a bool.
        int _IsFinished = reader.getInt();

        actionResult["ID"] = _id;
        actionResult["LastTime"] = _time;
        actionResult["IsFinished"] = _IsFinished;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
