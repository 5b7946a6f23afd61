/*
 * Checks that the home view's init reply fills the main world from key 1 and the world types from
 * key 2, and that each world's button sends that world's id as its only argument.
 */
using System.Collections.Generic;
using System.Linq;
using Hope.Common.Code;
using Xunit;

public class game15_首页视图Tests : World
{
    [Fact]
    public void InitFillsTheWorldsAndEachButtonSendsItsOwnWorld()
    {
        var view = Add<game15_首页视图>();
        Frames();
        view.OnShowStart();
        Assert.Equal(OperationEventCode.无限氪金_首页初始化, Sent.Single().code);

        var worlds = new List<object> { Dic((0, (byte)2), (1, "甲"), (3, 5)), Dic((0, (byte)3), (1, "乙"), (8, 7)) };
        Push(SubEventCode.无限氪金_首页初始化, (1, Dic((0, (byte)1), (1, "主世界"), (2, "红"), (3, 10), (4, "100灵石"), (5, 50))), (2, worlds));
        // Pushing the same reply again still leaves two world types, so a reply replaces the list
        // rather than adding to it.
        Push(SubEventCode.无限氪金_首页初始化, (1, Dic((0, (byte)1), (1, "主世界"), (2, "红"), (3, 10), (4, "100灵石"), (5, 50))), (2, worlds));
        Assert.Equal(("主世界", "红", 10, "100灵石", 50), (view.主世界.世界名字, view.主世界.世界品质, view.主世界.世界等级, view.主世界.升级所需, view.主世界.伤害));
        Assert.Equal(new[] { "甲", "乙" }, view.世界类型列表.Select(w => w.世界名字));
        Assert.Equal((5, 7), (view.世界类型列表[0].世界等级, view.世界类型列表[1].速度));

        view.主世界.升级按钮.Execute();
        view.世界类型列表[0].升级按钮.Execute();
        view.世界类型列表[1].查看按钮.Execute();
        // Skip(1) drops the init request. The main world and the first type are upgraded and the
        // second type is viewed, which sends ids 1, 2 and 3.
        Assert.Equal(new object[] { (byte)1, (byte)2, (byte)3 }, Sent.Skip(1).Select(s => s.args.Single()));
        Assert.Equal(OperationEventCode.无限氪金_升级功能, Sent[2].code);
        Assert.Equal(OperationEventCode.无限氪金_功能列表, Sent[3].code);
        Assert.Contains("Signal 功能/世界详情", Output);
    }
}
