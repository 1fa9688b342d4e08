/*
 * Requests a payment order for a ware ID and a price string. The transaction ID string from the
 * reply is returned under "MSG" in a new ActionResult and also written to Unity's debug log.
 */
using System;

public class Action1110 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1110()
        : base(ActionIDDefine.GetAiBeIOrder)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("waresid", (int)actionParam.Get<int>("waresid"));
        writer.writeString("price", actionParam.Get<string>("price"));
    }

    // 接收包
    protected override void DecodePackage(NetReader reader)
    {
        String transid = reader.readString();
        UnityEngine.Debug.Log(transid);
        actionResult = new ActionResult();
        actionResult["MSG"] = transid;
    }

    // 获取协议回传的数据
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
