/*
 * Feeds scripted replies into the data layer and checks the game data they fill. Each reply line
 * holds one type and value, with begin/end around each record. Send installs the reply, points the
 * writer at a game URL and waits until the action's callback has run. Two smaller checks cover
 * list dragging and a Bezier curve.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class RecordsTests : GameFixture
{
    private void Send(int actionId, string reply)
    {
        server.SetReply(actionId, reply);
        bool answered = false;
        NetWriter.SetUrl("http://203.0.113.10:9001/Service.aspx");
        Net.Instance.Send(actionId, r => answered = true);
        StepUntil(() => answered);
    }

    [Fact]
    public void DailyTasksComeFromAction1079()
    {
        Game_Data.daliytask.Clear();
        // Two records: task 1 with count 3 and byte 2, which the asserts treat as rewarded, and
        // task 6 with count 0 and byte 0, which is not rewarded.
        Send(1079, "int 2\nbegin\nint 1\nint 3\nbyte 2\nend\nbegin\nint 6\nint 0\nbyte 0\nend");

        Assert.Equal(2, Game_Data.daliytask.Count);
        Assert.Equal(3, Game_Data.daliytask[1].count);
        Assert.True(Game_Data.daliytask[1].rewarded);
        Assert.False(Game_Data.daliytask[6].rewarded);

        // This adds 2 to task 1's count, so 3 + 2 = 5, which means kHeroLvUp saves into task id 1.
        Game_Data.save_daliytask(Define.DaliyTaskType.kHeroLvUp, 2);
        Assert.Equal(5, Game_Data.daliytask[1].count);
    }

    [Fact]
    public void BlackMarketComesFromAction1084()
    {
        // A stale entry is added first and must be gone afterwards, so the reply replaces the
        // dictionary's contents instead of merging into them.
        Game_Data.shop_blackmarket_data.Add(99, new BlackMarketData());
        Send(1084, "double 60\nint 3\nint 1\nbegin\nint 7\nint 2\nint 5\nint 1\nint 2\nfloat 0.8\nend");

        Assert.Equal(3, Game_Data.DailyFreashCount);
        BlackMarketData item = Assert.Single(Game_Data.shop_blackmarket_data.Values);
        Assert.Equal(7, item.Id);
        Assert.Equal(2, item.type);
        Assert.Equal(5, item.subtype);
        Assert.Equal(1, item.currentBuyCount);
        Assert.Equal(2, item.buyType);
        Assert.Equal(0.8f, item.discount);
    }

    [Fact]
    public void EnabledGodsListFromAction1104SetsGodGallery()
    {
        Send(1104, "int 0\nbyte 0\nbyte 0\nbyte 0\nint 0\ndouble 0\ndouble 0\nint 0\nint 0\n"
            + "string 1|3||4\nlong 1\nlong 0\nlong 0\nstring world");

        // The empty piece between the pipes is skipped. 0b1101 = 13 has bits 0, 2 and 3 set, one
        // bit below each of the ids 1, 3 and 4.
        Assert.Equal(new[] { 1, 3, 4 }, Define.enable_gods.ToArray());
        Assert.Equal(0b1101L, Define.god_gallery);
    }

    [Fact]
    public void DraggingAListButtonMovesTheListVerticallyOnly()
    {
        GameObject list = new GameObject("list");
        GameObject button = new GameObject("button");
        button.transform.SetParent(list.transform);
        Common.set_event_listener(button);

        EventTriggerListener.Get(button).OnDrag(new PointerEventData(null) { delta = new Vector2(5, 7) });

        // Only the vertical part of the drag delta moves the parent list; the x of 5 is dropped.
        Assert.Equal(new Vector3(0, 7, 0), list.transform.localPosition);
    }

    [Fact]
    public void BezierPassesItsEndsAndMidpoint()
    {
        Bezier curve = new Bezier(new Vector3(0, 0, 0), new Vector3(0, 4, 0), new Vector3(4, 4, 0), new Vector3(4, 0, 2));

        Assert.Equal(new Vector3(0, 0, 0), curve.GetPointAtTime(0f));
        Assert.Equal(new Vector3(4, 0, 2), curve.GetPointAtTime(1f));
        // At t = 0.5 a cubic weighs the points 1:3:3:1 over 8, so x = (12 + 4)/8 = 2, y = (12 +
        // 12)/8 = 3 and z = 2/8 = 0.25.
        Assert.Equal(new Vector3(2, 3, 0.25f), curve.GetPointAtTime(0.5f));
    }
}
