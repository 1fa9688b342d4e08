/*
 * Requests the item bag and replaces roleData.itemBagDatas with the records from the reply. Each
 * record is a type and a count, keyed by type, in the same layout as Action1039 and Action1040.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;
using Model.DataModel;

namespace com.melrorix.G38046
{
    public class Action1041 : GameAction
    {
        ActionResult actionResult;
        public Action1041()
            : base(1041)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
        }

        protected override void DecodePackage(NetReader reader)
        {

            // The count is read first; a count of zero still replaces itemBagDatas with an empty
            // dictionary.
            int resourceCount = reader.getInt();
            Dictionary<int, ResourcesData> resourcesDatas = new Dictionary<int, ResourcesData>();
            for (int i = 0; i < resourceCount; i++)
            {
                ResourcesData resourcesData = new ResourcesData();
                reader.recordBegin();
                resourcesData.Type = reader.getInt();
                resourcesData.Count = reader.getInt();
                // Dictionary.Add throws on a repeated type, so the loop stops and the previous
                // itemBagDatas stays in place.
                resourcesDatas.Add(resourcesData.Type, resourcesData);
                reader.recordEnd();
            }
            GameSetting.Instance.roleData.itemBagDatas = resourcesDatas;
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
