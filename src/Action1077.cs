/*
 * Sends action 1077 with no fields and reads from the reply an integer id, then a seconds value
 * capped at 2^31 and turned into a past time, then a trailing integer count.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;
using System;

public class Action1077: GameAction
{
    private ActionResult actionResult;

    public Action1077()
        : base(1077)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        int _id = reader.getInt();
        double LeftTime = reader.getDouble();

        if (LeftTime > 2147483648d)
            LeftTime = 2147483648d;

        DateTime _time = DateTime.Now.AddSeconds(-LeftTime);

        int _count = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
