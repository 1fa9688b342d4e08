/*
 * Sends a role name and builds a dictionary of army hero pairs from the reply, returned through
 * actionResult. Unlike the other list readers in this package, it writes nothing to GameSetting or
 * Game_Data.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;
using System.Collections.Generic;
using Model.DataModel;

namespace com.melrorix.G38046
{
    public class Action1025 : GameAction
    {
        ActionResult actionResult;
        public Action1025()
            : base(1025)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
          {
              // The name comes from the actionParam key "Name", the same field that Action1021,
              // Action1022 and Action1024 send.
              writer.writeString("Name", actionParam.Get<string>("Name"));
          }
        protected override void DecodePackage(NetReader reader)
        {
                // Reads ArmyCount records inside recordBegin/recordEnd, each an army hero ID
                // followed by a hero ID, into the result's PVEArmyHeroDatas by army hero ID, as
                // RoleData keeps a lineup.
                Dictionary<int, ArmyHeroData> armyList = new Dictionary<int, ArmyHeroData>();
                int ArmyCount = reader.getInt();
                for (int i = 0; i < ArmyCount; i++)
                {
                    ArmyHeroData armyHeroData = new ArmyHeroData();

                    reader.recordBegin();
                    armyHeroData.ArmyHeroId = reader.getInt();
                    armyHeroData.HeroId = reader.getInt();
                    reader.recordEnd();
                    // Assigning through the indexer instead of calling Add means a repeated army
                    // hero ID overwrites the earlier entry: the last one wins and nothing is
                    // thrown.
                    armyList[armyHeroData.ArmyHeroId] = armyHeroData;
                }
                // The result is built only after the loop, so an exception during the read leaves
                // actionResult as it was.
                actionResult = new ActionResult();
                actionResult["PVEArmyHeroDatas"] = armyList;
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
