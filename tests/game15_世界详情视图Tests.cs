/*
 * Checks that showing the world detail view sends one function list request. The reply fills the
 * world from keys 0, 1, 3 and 7, and its functions from key 11, each with its id at key 9 and its
 * name at key 10.
 */
using System.Collections.Generic;
using System.Linq;
using Hope.Common.Code;
using Xunit;

public class game15_世界详情视图Tests : World
{
    [Fact]
    public void ReplyReadsTheWorldNameFromKey1AndItsFunctionsFromKey11()
    {
        var view = Add<game15_世界详情视图>();
        Frames();
        view.OnShowStart();
        Assert.Equal(OperationEventCode.无限氪金_功能列表, Sent.Single().code);

        var functions = new List<object> { Dic((9, (byte)1), (10, "炼丹")), Dic((9, (byte)2), (10, "炼器")) };
        Push(SubEventCode.无限氪金_世界功能列表, (0, (byte)2), (1, "甲世界"), (3, 5), (7, 300), (11, functions));
        // The reply arrives twice, yet only two functions remain, so each reply replaces the list.
        Push(SubEventCode.无限氪金_世界功能列表, (0, (byte)2), (1, "甲世界"), (3, 5), (7, 300), (11, functions));
        Assert.Equal(((byte)2, "甲世界", 5, 300), (view.世界Id, view.世界名字, view.世界等级, view.气血));
        Assert.Equal(new[] { "炼丹", "炼器" }, view.世界功能列表.Select(f => f.功能名字));
        Assert.Equal((byte)2, view.世界功能列表[1].功能Id);
    }
}
