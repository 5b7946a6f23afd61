/*
 * Tests 星座_宫阙视图. Showing it sends one 修炼_收获 request, and the 修真_修炼_初始化 reply fills experience
 * bounds, cultivation, tribulation cost, realm and region. The 渡劫 button sends its own request,
 * and the cycle countdown only runs on the 道场 node.
 */
using System.Linq;
using Hope.Common.Code;
using Xunit;

public class 星座_宫阙视图Tests : World
{
    [Fact]
    public void ShowRequestsAHarvestAndTheInitFillsTheState()
    {
        var view = Add<星座_宫阙视图>();
        Frames();
        view.OnShowStart();
        Assert.Equal(OperationEventCode.Get星座游戏_修炼_收获, Sent.Single().code);

        // Keys 1, 2, 3 and 7 map to min experience, max experience, current cultivation (long) and
        // tribulation cost (long). Key 9 is the realm index, and key 10 is the region name.
        Push(SubEventCode.修真_修炼_初始化, (1, 100), (2, 500), (3, 320L), (7, 80L), (9, 3), (10, "一区"));
        Assert.Equal((100, 500, 320L, 80L), (view.最小经验值, view.最大经验值, view.当前修为, view.渡劫消耗));
        // Realm index 3 is expected to show as 境界类型.金丹.
        Assert.Equal((境界类型.金丹.ToString(), "一区"), (view.境界, view.所属大区));
        Assert.False(view.是否满级);
        view.渡劫按钮.Execute();
        Assert.Equal(OperationEventCode.Get星座游戏_修炼_渡劫, Sent[^1].code);
    }

    [Fact]
    public void CountdownRunsOnlyOnItsNodeAndRequestsAHarvestWhenACycleEnds()
    {
        var flow = Flow("修真", "道场", "战斗");
        var view = Add<星座_宫阙视图>();
        flow.flow.SetActiveNodeByName("战斗");
        // Key 4 turns cultivation on, key 6 is a cycle length of 60 as a short, and key 8 is 0.3
        // seconds left in the current cycle.
        Push(SubEventCode.修真_修炼_初始化, (4, true), (6, (short)60), (8, 0.3f));
        Frames(10);
        Assert.Empty(Sent);

        flow.flow.SetActiveNodeByName("道场");
        Frames(12);
        Assert.Equal(OperationEventCode.Get星座游戏_修炼_收获, Sent.Single().code);
        // After the cycle ends and the harvest request is sent, the display restarts from the
        // 60-second cycle, which already shows "00:59".
        Assert.Equal("00:59", view.修炼剩余时间);
    }
}
