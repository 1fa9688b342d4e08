/*
 * Sends action 1059 with no fields and updates shared PvP state from the reply: the next free
 * refresh time, the diamond refresh count and the target list.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;
using System;


/// <summary>
///获取对方玩家信息列表
/// </summary>
public class Action1059: GameAction
{
    private ActionResult actionResult;

    public Action1059()
        : base(1059)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        // Reads the seconds until the next free refresh, capped at 2^31 so AddSeconds stays inside
        // the DateTime range.
        double LeftTime = reader.getDouble();

        if (LeftTime > 2147483648d)
            LeftTime = 2147483648d;

        // Adding the seconds puts the refresh time in the future: 300 gives now plus five minutes.
        Game_Data.RequestFreePVPFreashTime = DateTime.Now.AddSeconds(LeftTime);

        Game_Data.PVPDiamondFreashCount = reader.getInt();

        int count = reader.getInt();
        // The shared target list is cleared and refilled keyed by each target's ID; each record
        // carries the same six fields, in the same order, as the target lists of actions 1071 and
        // 1072.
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
