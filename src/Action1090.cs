/*
 * Fetches recommended friends without request parameters. The reply is a count followed by that
 * many records, each holding a role name and a head image; these replace
 * Game_Data.recommend_friends_list, keyed by name.
 */
using Model.DataModel;

public class Action1090 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1090()
        : base(ActionIDDefine.GetRecommendFriends)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    // 接收包
    protected override void DecodePackage(NetReader reader)
    {
        // Cleared before reading so that a shorter new list doesn't leave stale recommendations
        // behind.
        Game_Data.recommend_friends_list.Clear();

        int count = reader.getInt();

        for (int i = 0; i < count; ++i)
        {
            FriendsData item = new FriendsData();

            reader.recordBegin();
            item.RoleName = reader.readString();
            item.HeadImg = reader.readString();
            reader.recordEnd();

            Game_Data.recommend_friends_list.Add(item.RoleName, item);
        }
    }

    // 获取协议回传的数据
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
