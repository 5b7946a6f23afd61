/*
 * Drives a 底部按钮组视图 through its page buttons and its red-dot event. It checks the selected PageTab,
 * the node-load signal written to Output, and the 商店按钮红点 flag.
 */
using Hope.Common.Code;
using Xunit;

public class 底部按钮组视图Tests : World
{
    [Fact]
    public void PageButtonsSwitchTheTabAndLoadItsNode()
    {
        var view = Add<底部按钮组视图>();
        Frames();
        Assert.Equal(PageTab.页面1, view.页面);
        // Starting up selects 页面1 without emitting a signal, so only the button presses below
        // produce one.
        Assert.DoesNotContain("Signal", Output);

        view.页面3按钮.Execute();
        Assert.Equal(PageTab.页面3, view.页面);
        Assert.EndsWith("Signal 加载节点/人物界面\n", Output);
        view.页面4按钮.Execute();
        Assert.EndsWith("Signal 加载节点/宫阙\n", Output);
    }

    [Fact]
    public void RedDotFollowsTheEventAndAMissingFlagClearsIt()
    {
        var view = Add<底部按钮组视图>();
        Push(SubEventCode.红点_启用, (1, true));
        Assert.True(view.商店按钮红点);
        // The same event pushed without key 1 is expected to clear the flag rather than keep the
        // earlier true.
        Push(SubEventCode.红点_启用);
        Assert.False(view.商店按钮红点);
    }
}
