/*
 * Requests all lands with an empty body and replaces GameSetting.LandsData with the records from
 * the reply. Each record gives a land ID, a seed ID and a time in seconds, which is stored as a
 * TimeSpan in NeedTime.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Model.DataModel;
using ProtoBuf;
using P31.Net;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1029 : GameAction
    {
        ActionResult actionResult;
        public Action1029()
            : base(1029)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {

        }
        protected override void DecodePackage(NetReader reader)
        {
            int LandsCount = reader.getInt();
            Dictionary<int, LandData> LandsDataSet = new Dictionary<int, LandData>();
            LandsDataSet.Clear();
            for (int i = 0; i < LandsCount; i++)
            {
                LandData landData = new LandData();
                reader.recordBegin();
                landData.LandId = reader.getInt();
                landData.SeedId = reader.getInt();
                double time =  reader.getDouble();
                // Times above 2147483648 seconds are capped before the cast to int.
                if (time > 2147483648d)
                {
                    time  = 2147483648d;
                }
                // The seconds become a TimeSpan: for example, 90 gives one minute thirty seconds.
                landData.NeedTime = new TimeSpan(0, 0, (int)time);
                // Entries are keyed by their position in the reply, starting at 0, not by LandId,
                // so finding a land by its ID means searching the values.
                LandsDataSet.Add(i, landData);
                reader.recordEnd();
            }
            GameSetting.Instance.LandsData = LandsDataSet;
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }

    }
}
