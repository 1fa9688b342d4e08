/*
 * Requests a friend's land plots by "roleName" and replaces GameSetting.Instance.Friend_LandsData
 * with a new dictionary of LandData. It then stores the friend-land click count that follows the
 * list.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;
using Model.DataModel;
using System;
using System.Collections.Generic;

public class Action1076 : GameAction
{
    private ActionResult actionResult;

    public Action1076()
        : base(1076)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("roleName", actionParam.Get<string>("roleName"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        Dictionary<int, LandData> _tempLandsData = new Dictionary<int, LandData>();
        // The old dictionary is cleared before being swapped out, so any code still holding it
        // sees it empty.
        GameSetting.Instance.Friend_LandsData.Clear();
        int temp = reader.getInt();

        for (int i = 0; i < temp; i++)
        {
            LandData data = new LandData();
            reader.recordBegin();
            data.LandId = reader.getInt();
            data.SeedId = reader.getInt();
            double LeftTime = reader.getDouble();
            if (LeftTime > 2147483648d)
                LeftTime = 2147483648d;
            // The int cast drops any fraction of the remaining seconds: 90.7 becomes a 90-second
            // TimeSpan.
            data.NeedTime = new TimeSpan(0, 0, (int)LeftTime);
            // Plots are keyed by their 0-based position in the reply, not by LandId, so keys never
            // repeat.
            _tempLandsData.Add(i, data);
            reader.recordEnd();
        }
        GameSetting.Instance.Friend_LandsData = _tempLandsData;

        // The click count sits after all land records, so it can only be read once the loop has
        // finished.
        GameSetting.Instance.FriendLandsClickCount = reader.getInt();
        Common.log("GameSetting.Instance.FriendLandsClickCount" + GameSetting.Instance.FriendLandsClickCount);
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
