/*
 * Requests the player's resources and replaces roleData.resourcesDatas with the records from the
 * reply. Each record is a resource type and its count, keyed by type.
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
    public class Action1039 : GameAction
    {
        ActionResult actionResult;
        public Action1039()
            : base(1039)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
        }

        protected override void DecodePackage(NetReader reader)
        {

            // The count comes first; zero yields an empty dictionary that still replaces the old
            // one.
            int resourceCount = reader.getInt();
            Dictionary<int, ResourcesData> resourcesDatas = new Dictionary<int, ResourcesData>();
            for (int i = 0; i < resourceCount; i++)
            {
                ResourcesData resourcesData = new ResourcesData();
                reader.recordBegin();
                resourcesData.Type = reader.getInt();
                resourcesData.Count = reader.getInt();
                // Dictionary.Add throws on a repeated type, so recordEnd is skipped for that
                // record and the loop stops.
                resourcesDatas.Add(resourcesData.Type, resourcesData);
                reader.recordEnd();
            }
            // The dictionary is assigned only after every record is read, so a failed read leaves
            // the previous dictionary in roleData.
            GameSetting.Instance.roleData.resourcesDatas = resourcesDatas;

        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
