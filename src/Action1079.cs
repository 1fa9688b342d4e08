/*
 * Sends action 1079 with no fields and rebuilds the shared Game_Data.daliytask from the reply, one
 * DaliyTask per record keyed by its id.
 */
using System;


using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1079 : GameAction
{
    private ActionResult actionResult;

    public Action1079()
        : base(1079)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        int temp = reader.getInt();

        // Emptied first so that only the tasks in this reply remain.
        Game_Data.daliytask.Clear();
        for (int i = 0; i < temp; i++)
        {
            DaliyTask data = new DaliyTask();

            reader.recordBegin();
            data.id = reader.getInt();
            data.count = reader.getInt();
            // Any nonzero byte marks the task as rewarded; 0 leaves it false.
            data.rewarded = Convert.ToBoolean(reader.getByte());
            reader.recordEnd();

            Game_Data.daliytask.Add(data.id, data);
        }

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
