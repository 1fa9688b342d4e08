/*
 * Requests the creel bag and replaces roleData.creelBagDatas with type-and-count records from the
 * reply, keyed by type. It decodes exactly like Action1039 and Action1041; only the target field
 * differs.
 */
using UnityEngine;
using System.Collections.Generic;
using P31.Net;
using  P31RestKit;
using Model.DataModel;

namespace com.melrorix.G38046
{
    public class Action1040 : GameAction
    {
        ActionResult actionResult;
        public Action1040()
            : base(1040)
        {
        }
       protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {

        }
     
        protected override void DecodePackage(NetReader reader)
        {
            // The first integer is the record count; zero leaves an empty dictionary that still
            // replaces the old one.
            int resourceCount = reader.getInt();
            Dictionary<int, ResourcesData> resourcesDatas = new Dictionary<int, ResourcesData>();
            for (int i = 0; i < resourceCount; i++)
            {
                ResourcesData resourcesData = new ResourcesData();
                reader.recordBegin();
                resourcesData.Type = reader.getInt();
                resourcesData.Count = reader.getInt();
                // Dictionary.Add throws on a repeated type, which stops the loop before
                // creelBagDatas is replaced.
                resourcesDatas.Add(resourcesData.Type, resourcesData);
                reader.recordEnd();
            }
            GameSetting.Instance.roleData.creelBagDatas = resourcesDatas;
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }

    }
}
