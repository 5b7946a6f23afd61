/*
 * Checks that showing the cultivation home view requests data, that the init and ranking replies
 * fill its state, and that the countdown runs only while cultivation is started and the flow sits
 * on the 修真首页 node.
 */
using System.Collections.Generic;
using System.Linq;
using Hope.Common.Code;
using Xunit;

public class 修真_首页视图Tests : World
{
    [Fact]
    public void ShowRequestsDataAndTheInitFillsTheState()
    {
        var view = Add<修真_首页视图>();
        Frames();
        view.OnShowStart();
        Assert.Equal(OperationEventCode.修真_修炼_请求数据, Sent.Single().code);

        Push(SubEventCode.修真_修炼_初始化, (1, 100), (2, 500), (3, 320L), (4, false), (7, 0L));
        Assert.Equal((100, 500, 320L), (view.最小经验值, view.最大经验值, view.当前修为));
        Assert.True(view.是否满级);
        Assert.Equal((0f, ""), (view.进度条, view.进度条时间));
        view.修炼按钮.Execute();
        Assert.Equal(OperationEventCode.修真_修炼, Sent[^1].code);
    }

    [Fact]
    public void PowerRankingFillsTheListAndMyRank()
    {
        var view = Add<修真_首页视图>();
        var list = new List<object> { Dic((1, 1), (2, 1001), (3, "甲"), (4, 9000)), Dic((1, 2), (2, 1002), (3, "乙"), (4, 8000)) };
        // Pushing twice still leaves two entries, so each reply replaces the list. Keys 2 and 3
        // give the player's own rank and power.
        Push(SubEventCode.排行榜_战力榜, (1, list), (2, 7), (3, 4200));
        Push(SubEventCode.排行榜_战力榜, (1, list), (2, 7), (3, 4200));
        Assert.Equal(new[] { "甲", "乙" }, view.ItemList.Select(i => i.名字));
        Assert.Equal((2, 1002, 8000), (view.ItemList[1].Rank, view.ItemList[1].PlayerId, view.ItemList[1].战力));
        Assert.Equal((7, 4200), (view.我的排名, view.我的战力));
    }

    [Fact]
    public void CountdownRunsOnlyWhileStartedOnItsNodeAndRequestsATickWhenOneEnds()
    {
        var flow = Flow("修真", "修真首页", "战斗");
        var view = Add<修真_首页视图>();
        flow.flow.SetActiveNodeByName("修真首页");
        // Key 4 is false, so the countdown is not started, and ten frames send nothing even with
        // 60 at key 6.
        Push(SubEventCode.修真_修炼_初始化, (4, false), (6, (short)60), (8, 0.3f));
        Frames(10);
        flow.flow.SetActiveNodeByName("战斗");
        // Cultivation is now started, but the active node is 战斗, so the countdown still does not
        // run.
        Push(SubEventCode.修真_修炼_初始化, (4, true), (6, (short)60), (8, 0.3f));
        Frames(10);
        Assert.Empty(Sent);

        flow.flow.SetActiveNodeByName("修真首页");
        // Twelve frames of 0.1 seconds on the node, 1.2 seconds in all, send exactly one tick
        // request and show the 60 from key 6 as 00:59.
        Frames(12);
        Assert.Equal(OperationEventCode.修真_修炼_单次_请求, Sent.Single().code);
        Assert.Equal("00:59", view.修炼剩余时间);
    }

    [Fact]
    public void TickEndingWithNoTimeLeftStopsCultivation()
    {
        var flow = Flow("修真", "修真首页");
        var view = Add<修真_首页视图>();
        flow.flow.SetActiveNodeByName("修真首页");
        // Cultivation is started with nothing at key 6, so when a tick ends within five 0.1 second
        // frames it stops instead of sending a request.
        Push(SubEventCode.修真_修炼_初始化, (4, true), (8, 0.2f));
        Frames(5);
        Assert.False(view.是否开始);
        Assert.Equal("00:00", view.修炼剩余时间);
        Assert.Empty(Sent);
    }

    [Fact]
    public void SpeedQueryReplyFillsTheBonusesButNotTheTalisman()
    {
        var view = Add<修真_首页视图>();
        Frames();
        view.修炼加速按钮.Execute();
        Assert.Equal(OperationEventCode.修真_修炼_加速查询, Sent.Single().code);
        // The reply has no key for this bonus, yet it resets the field from 9 to 0.
        view.符篆加速值 = 9;
        Push(SubEventCode.修真_修炼_加速查询, (1, 10), (2, 1.5f), (3, 2.5f), (4, 20), (5, 30));
        Assert.Equal((10, 1.5f, 2.5f, 0, 20, 30), (view.功法加速值, view.练功房加速最小值, view.练功房加速最大值, view.符篆加速值, view.阵法加速值, view.羁绊加速值));
    }
}
