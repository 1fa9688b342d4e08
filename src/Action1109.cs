/*
 * Requests payment details by sending amount, title and description as strings. The reply holds a
 * signature and then an order number. They are joined under "MSG" and logged.
 */
using System;


public class Action1109 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1109()
        : base(ActionIDDefine.GetVivoPayInfo)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("orderAmount", actionParam.Get<string>("orderAmount"));
        writer.writeString("orderTitle", actionParam.Get<string>("orderTitle"));
        writer.writeString("orderDesc", actionParam.Get<string>("orderDesc"));
    }

    // 接收包
    protected override void DecodePackage(NetReader reader)
    {
        String signature = reader.readString();
        String orderNo = reader.readString();

        actionResult = new ActionResult();
        // The order number comes first even though the signature is read first, so a caller
        // splitting on '|' finds the order number at index 0 and the signature at index 1.
        actionResult["MSG"] = orderNo + "|" + signature;

        Common.log("cp服务器回调支付信息 订单号：" + orderNo + "签名：" + signature);
    }

    // 获取协议回传的数据
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
