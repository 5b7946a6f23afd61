/*
 * Tests 星座_宫阙大阵视图. Showing it sends one 家园界面展开 request. The 修真_灵根_初始化 reply fills element levels,
 * bonuses, costs and stock. Upgrade buttons send the element as a 五行属性 byte. Resource colours
 * compare stock with need. The countdown only runs while the view's flow node is active.
 */
using System.Linq;
using Hope.Common.Code;
using UnityEngine;
using Xunit;

public class 星座_宫阙大阵视图Tests : World
{
    [Fact]
    public void ShowRequestsTheArrayAndTheInitFillsRootsAndStock()
    {
        var view = Add<星座_宫阙大阵视图>();
        Frames();
        view.OnShowStart();
        Assert.Equal(OperationEventCode.家园界面展开, Sent.Single().code);

        // Key 1 holds 金's entry: level 3, a raw bonus of 250 shown as 2.5, and a cost of 900. Key
        // 5 gives 土 level 2, and 木, absent, reads 0. Keys 6, 7 and 8 are the array level, stock
        // and stock cap.
        Push(SubEventCode.修真_灵根_初始化, (1, Dic((1, 3), (2, 250), (3, 900))), (5, Dic((1, 2))), (6, 4), (7, 1200), (8, 5000));
        Assert.Equal((3, 2.5f, 900), (view.金等级, view.金属性加成, view.金升级所需灵气));
        Assert.Equal((2, 0), (view.土等级, view.木等级));
        Assert.Equal((4, 1200, 5000), (view.聚灵阵等级, view.灵气储量, view.灵气储量上限));
        view.火升级按钮.Execute();
        Assert.Equal((OperationEventCode.修真_灵根_升级, (byte)五行属性.火属性), (Sent[^1].code, Sent[^1].args.Single()));
    }

    [Fact]
    public void ShortageColourOnlyWhenStockIsBelowTheNeed()
    {
        var view = Add<星座_宫阙大阵视图>(v => { v.储量足够颜色 = Color.white; v.储量不足颜色 = Color.red; });
        Frames();
        // Keys 10–12 are stocks and 13–15 the matching needs. 5 against 6 is short, so it turns
        // red; 6 against 6 and 7 against 6 stay white.
        Push(SubEventCode.修真_灵根_初始化, (10, 5), (13, 6), (11, 6), (14, 6), (12, 7), (15, 6));
        Assert.Equal((Color.red, Color.white, Color.white), (view.木头颜色, view.石头颜色, view.黑铁颜色));
    }

    [Fact]
    public void CountdownRunsOnlyOnItsNodeAndRequestsTheArrayWhenAPeriodEnds()
    {
        var flow = Flow("洪荒", "宫阙大阵", "宫阙稻田");
        var view = Add<星座_宫阙大阵视图>();
        flow.flow.SetActiveNodeByName("宫阙稻田");
        // Key 16 is set to 0.3, short enough for the countdown to finish within ten frames.
        Push(SubEventCode.修真_灵根_初始化, (16, 0.3f));
        Frames(10);
        // While 宫阙稻田 is the active node, the countdown does not advance, so no request goes out.
        Assert.Empty(Sent);

        flow.flow.SetActiveNodeByName("宫阙大阵");
        Frames(10);
        Assert.Equal(OperationEventCode.家园界面展开, Sent.Single().code);
        // Once the countdown finishes on its own node, exactly one array request is sent and the
        // text reads "00:05".
        Assert.Equal("00:05", view.进度条文本);
    }
}
