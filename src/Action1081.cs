/*
 * Sends action 1081 with no fields and refreshes three shared collections from the reply, in this
 * order: the last rewarded level for each difficulty, the passed level per difficulty, and the
 * forever-task progress.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1081 : GameAction
{
    private ActionResult actionResult;

    public Action1081()
        : base(1081)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        // Three integers, one per difficulty, are read in fixed order and stored under keys 1, 2
        // and 3 after the map is cleared; a reply of 4, 2, 0 gives {1:4, 2:2, 3:0}.
        int LastSampleDifficutyLevelIndex = reader.getInt();
        int LastNormalDifficutyLevelIndex = reader.getInt();
        int LastHardDifficutyLevelIndex = reader.getInt();
        Common.log("LastSampleDifficutyLevelIndex:" + LastSampleDifficutyLevelIndex + " LastNormalDifficutyLevelIndex:" + LastNormalDifficutyLevelIndex + " LastHardDifficutyLevelIndex:" + LastHardDifficutyLevelIndex);
        Game_Data.last_rewarded_level.Clear();
        Game_Data.last_rewarded_level.Add(1,LastSampleDifficutyLevelIndex);
        Game_Data.last_rewarded_level.Add(2, LastNormalDifficutyLevelIndex);
        Game_Data.last_rewarded_level.Add(3, LastHardDifficutyLevelIndex);

        Game_Data.pass_level.Clear();
        // Each passed-level record holds a difficulty and an index, and the difficulty read from
        // the reply is used as the key.
        int levelcount = reader.getInt();
        for (int i = 0; i < levelcount; i++)
        {
            reader.recordBegin();
            int diccicuty = reader.getInt();
            int result = reader.getInt();
            reader.recordEnd();
            Game_Data.pass_level.Add(diccicuty, result);
            Common.log("diccicuty:" + diccicuty + " index:" + result);
        }

        Game_Data.forevertask.Clear();
        // Forever tasks are keyed by id, and each record carries id, last sub-id and count in that
        // order; every entry is logged.
        int tempforevercount = reader.getInt();
        for (int i = 0; i < tempforevercount; i++)
        {
            ForeverTask _data = new ForeverTask();

            reader.recordBegin();
            _data.id = reader.getInt();
            _data.last_subid = reader.getInt();
            _data.count = reader.getInt();
            reader.recordEnd();

            Game_Data.forevertask.Add(_data.id, _data);
            Common.log("ID:" + _data.id + " LastSubID:" + _data.last_subid + "count"+_data.count+"");
        }
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
