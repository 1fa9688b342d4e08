/*
 * Requests one page of the PvP ranking with "PageIndex" and "PageSize" and refills the shared
 * Game_Data.pvp_rank_data with one Pvp_rank_data per record, logging each entry's name and head
 * icon.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;
using UnityEngine;

public class Action1057: GameAction
{
    private ActionResult actionResult;

    public Action1057()
        : base(1057)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("PageIndex", actionParam.Get<int>("PageIndex"));
        writer.writeInt32("PageSize", actionParam.Get<int>("PageSize"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        // The reply starts with page index and size, then the record count, so all three must be
        // read in this order before the records.
        int PageIndex = reader.getInt();
        int PageSize = reader.getInt();
        int count = reader.getInt();
        Game_Data.pvp_rank_data.Clear();
        for (int i = 0; i < count; i++)
        {
            Pvp_rank_data _dada = new Pvp_rank_data();
            reader.recordBegin();
            _dada.name = reader.readString();
            _dada.WinPoint = reader.getInt();
            _dada.head_icon = reader.readString();
            _dada.RankType = reader.getInt();
            reader.recordEnd();
            // Entries are keyed by their 0-based position in this reply, not by any id from the
            // server.
            Game_Data.pvp_rank_data.Add(i, _dada);
            Common.log("名字" + _dada.name + "头像" + _dada.head_icon);
        }
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
