/*
 * Tests 星座_宫阙稻田视图. Showing it sends 稻田_初始化, and the 星座_稻田_初始化 reply fills 种地列表. A plot's 种植按钮
 * opens the seed list and requests 稻田_种子列表. Choosing a seed closes the list and sends 稻田_种植 with
 * the plot id and seed id. A growing plot only counts down while the view's node is active.
 */
using System.Collections.Generic;
using System.Linq;
using Hope.Common.Code;
using MongoDB.Bson;
using Xunit;

public class 星座_宫阙稻田视图Tests : World
{
    /// <summary>
    /// Builds two plot dictionaries. The first is growing (key 2 = 1) with a crop name and the
    /// remaining seconds in key 5. The second is empty (key 2 = 0).
    /// </summary>
    static List<object> Plots(string id, float seconds)
    {
        return new List<object> { Dic((1, id), (2, (byte)1), (3, "灵米"), (5, seconds)), Dic((1, ObjectId.GenerateNewId().ToString()), (2, (byte)0)) };
    }

    [Fact]
    public void ShowListsPlotsAndPlantingSendsThePlotAndTheChosenSeed()
    {
        var view = Add<星座_宫阙稻田视图>();
        Frames();
        view.OnShowStart();
        Assert.Equal(OperationEventCode.稻田_初始化, Sent.Single().code);

        var id = ObjectId.GenerateNewId();
        Push(SubEventCode.星座_稻田_初始化, (1, Plots(id.ToString(), 64.2f)));
        Assert.Equal(2, view.种地列表.Count);
        // 64.2 remaining seconds is expected to display as "00:01:05", i.e. rounded up to the next
        // whole second.
        Assert.Equal(("灵米", "00:01:05"), (view.种地列表[0].名字, view.种地列表[0].剩余时间));

        view.种地列表[0].种植按钮.Execute();
        Assert.True(view.是否显示种子列表);
        Assert.Equal(OperationEventCode.稻田_种子列表, Sent[^1].code);
        Push(SubEventCode.星座_稻田_种子列表, (1, new List<object> { Dic((1, 7), (2, "稻种"), (4, 3), (5, 3600), (6, 1), (7, 3), (8, 2)) }));
        var seed = Assert.Single(view.种子列表);
        // The seed dictionary maps key 2 to the name, key 5 (3600 s) to "01:00:00", keys 6 and 7
        // to the "1~3" yield, key 4 to the cost, and key 8 (2) to 境界类型.筑基.
        Assert.Equal(("稻种", "01:00:00", "1~3", "3", 境界类型.筑基.ToString()), (seed.名字, seed.成熟时间, seed.收获数量, seed.消耗数量, seed.等级限制));

        seed.按钮.Execute();
        Assert.False(view.是否显示种子列表);
        Assert.Equal(OperationEventCode.稻田_种植, Sent[^1].code);
        // The plot id is sent as an ObjectId parsed from the string key, followed by the seed id 7
        // as an int.
        Assert.Equal(new object[] { id, 7 }, Sent[^1].args);
    }

    [Fact]
    public void GrowingPlotCountsDownOnlyOnItsNodeAndIsMarkedReadyWhenDone()
    {
        var flow = Flow("洪荒", "宫阙稻田", "宫阙大阵");
        var view = Add<星座_宫阙稻田视图>();
        flow.flow.SetActiveNodeByName("宫阙大阵");
        Push(SubEventCode.星座_稻田_初始化, (1, Plots(ObjectId.GenerateNewId().ToString(), 0.3f)));
        Frames(10);
        Assert.Empty(Sent);
        // Off its node, the 0.3-second plot stays 生产中.
        Assert.Equal(星座_宫阙稻田视图.生产状态.生产中, view.种地列表[0].是否在种);

        flow.flow.SetActiveNodeByName("宫阙稻田");
        Frames(10);
        Assert.Equal(OperationEventCode.稻田_初始化, Sent.Single().code);
        // On its own node, the plot turns 待领取 and one refresh request is sent, while the empty
        // plot stays 未生产.
        Assert.Equal(星座_宫阙稻田视图.生产状态.待领取, view.种地列表[0].是否在种);
        Assert.Equal(星座_宫阙稻田视图.生产状态.未生产, view.种地列表[1].是否在种);
    }
}
