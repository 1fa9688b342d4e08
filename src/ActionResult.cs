/*
 * Response package that only forwards its two constructors to ActionParam.
 */
using Controller;
using Model;
using Model.DataModel;
using Model.Enum;
/// <summary>
/// 返回包
/// </summary>
public class ActionResult : ActionParam
{
    public ActionResult(): base()
    {
    }

    public ActionResult(object value):base(value)
    {
    }
}
