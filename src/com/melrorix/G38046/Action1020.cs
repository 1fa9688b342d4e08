/*
 * Sends three totem keys and a compose-stone count from actionParam, then reads back the key of
 * the combined totem and a message string.
 */
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;
using Model.DataModel;
namespace com.melrorix.G38046
{
    /// <summary>
    /// 图腾合成
    /// </summary>
    public class Action1020 : GameAction
    {
        ActionResult actionResult;
        public Action1020()
            : base(1020)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {

            // All four values are int32 fields, and the caller supplies the keys under TotemKey1
            // to TotemKey3.
            writer.writeInt32("TotemKey1", actionParam.Get<int>("TotemKey1"));
            writer.writeInt32("TotemKey2", actionParam.Get<int>("TotemKey2"));
            writer.writeInt32("TotemKey3", actionParam.Get<int>("TotemKey3"));
            writer.writeInt32("UseComposeStoneCount", actionParam.Get<int>("UseComposeStoneCount"));
        }

        //联网Action处理返回数据
        protected override void DecodePackage(NetReader reader)
        {
            actionResult = new ActionResult();
            // The integer key must be read before the string so the reads match the reply order;
            // swapping them would misparse both values.
            actionResult["TotemKey"] = reader.getInt() ;//获取合成所得key
            actionResult["MSG"] = reader.readString();
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
