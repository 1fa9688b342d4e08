/*
 * Sends action 1072 with no fields, updates the shared diamond refresh count and refills
 * Game_Data.pvp_target_Data from the reply.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1072: GameAction
{
    private ActionResult actionResult;

    public Action1072()
        : base(1072)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        // The count comes before the target list, so it must be read first for the list to line
        // up; this matches action 1059's reply without its leading refresh time.
        Game_Data.PVPDiamondFreashCount = reader.getInt();

        int count = reader.getInt();
        // Targets are keyed by their ID, with the same six-field record as in actions 1059 and
        // 1071.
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
