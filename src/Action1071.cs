/*
 * Sends action 1071 with no fields and replaces the contents of the shared
 * Game_Data.pvp_target_Data with the targets in the reply, keyed by each target's ID.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1071: GameAction
{
    private ActionResult actionResult;

    public Action1071()
        : base(1071)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {

    }

    protected override void DecodePackage(NetReader reader)
    {
        int count = reader.getInt();

        // Clearing first means targets from an earlier list do not linger; each record has the
        // same six fields in the same order as in actions 1059 and 1072.
        Game_Data.pvp_target_Data.Clear();
        for (int i = 0; i < count; i++)
        {
            Pvp_target_Data _data = new Pvp_target_Data();
            reader.recordBegin();
            _data.ID = reader.getInt();
            _data.RoleName = reader.readString();
            _data.WinPoint = reader.getInt();
            _data.HeadImg = reader.readString();
            _data.RankType = reader.getInt();
            _data.WinDetailInfo = reader.getInt();
            reader.recordEnd();
            Game_Data.pvp_target_Data.Add(_data.ID, _data);
        }

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
