/*
 * Sends a level selection ("BigLevel", "SmallLevel", "Difficulty") as action 1054 and turns the
 * reply's seconds value into a timestamp for the current map area's boss cooldown.
 */
using System;
using GameServer.Script.Global;
using GameServer.Script.Info;
using LitJson;

public class Action1054 : GameAction
{
    private ActionResult actionResult;

    public Action1054()
        : base(1054)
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
        double LeftTime = reader.getDouble();

        // Caps the seconds at 2^31 so AddSeconds stays well inside the DateTime range; a reply of
        // 3e9 becomes 2147483648.
        if (LeftTime > 2147483648d)
            LeftTime = 2147483648d;

        // Subtracting places the moment in the past: 90 seconds gives now minus 90 s.
        DateTime CDTime = DateTime.Now.AddSeconds(-LeftTime);
        Game_Data.current_map_area.boss_cd_time = CDTime;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
