/*
 * Sends a lineup change made of the "type" parameter plus every hero ID in
 * roleData.changeHeroIDlist, one int32 field per hero.
 */
using UnityEngine;
using P31.Net;
using P31RestKit;
using Model.DataModel;
namespace com.melrorix.G38046
{
    /// <summary>
    /// 英雄上下阵
    /// </summary>
    public class Action1008 : GameAction
    {
        ActionResult actionResult;
        public Action1008() : base(1008)
        {
        }

        //从服务器获取到数据，发送给服务器
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
            // The hero IDs come from shared role data rather than actionParam, so the list must be
            // filled before sending.
            RoleData roleData = GameSetting.Instance.roleData;
            writer.writeInt32("type", actionParam.Get<int>("type"));
            for (int i = 0; i < roleData.changeHeroIDlist.Count; i++)
            {
                // Field names are numbered by list position: a list of [5, 9] writes index0 = 5
                // and index1 = 9. An empty list sends only type.
                writer.writeInt32("index"+i, roleData.changeHeroIDlist[i]);
            }
        }
       
        //从服务器获取到数据，客户端处理返回的数据
        protected override void DecodePackage(NetReader reader)
        {

        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }

    }

}
