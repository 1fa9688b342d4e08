using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;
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
              // Sends only a name.
              writer.writeString("Name", actionParam.Get<string>("Name"));
          }
        protected override void DecodePackage(NetReader reader)
        {
                // Reads ArmyCount records inside recordBegin/recordEnd, each an army hero ID
                // followed by a hero ID.
                int ArmyCount = reader.getInt();
                for (int i = 0; i < ArmyCount; i++)
                {
                    ArmyHeroData armyHeroData = new ArmyHeroData();

                    reader.recordBegin();
                    armyHeroData.ArmyHeroId = reader.getInt();
                    armyHeroData.HeroId = reader.getInt();
                    reader.recordEnd();
                }
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
