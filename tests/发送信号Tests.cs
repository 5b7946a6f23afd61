/*
 * Checks the signal button. With no top view it sends the signal at once. With either top view it
 * blocks a player below the minimum level with a prompt, or else sends the signal and opens the
 * 空节点 node.
 */
using Doozy.Runtime.UIManager.Components;
using Hope.Common.Code;
using Xunit;

public class 发送信号Tests : World
{
    public 发送信号Tests() : base("buttons.json") { }

    static UIButton Button(int level)
    {
        return Add<发送信号>(s => { s.信号分类 = "修真"; s.信号名字 = "打开背包"; s.最低等级 = level; }).GetComponent<UIButton>();
    }

    [Fact]
    public void ClickWithoutTopViewSendsTheSignal()
    {
        var flow = Flow("二级视图控制器", "空节点");
        // No top view exists, so even a minimum level of 99 does not block, and the flow node
        // stays unset.
        Button(99).Click();
        Assert.Contains("Signal 修真/打开背包", Output);
        Assert.Null(flow.flow.activeNode);
    }

    [Fact]
    public void XiuzhenGateNamesTheRealmThenOpensTheEmptyNode()
    {
        var flow = Flow("二级视图控制器", "空节点");
        Add<修真_顶部角色信息视图>();
        修真_顶部角色信息视图.等级 = 2;
        var button = Button(3);
        button.Click();
        // Level 2 is below 3, so the prompt names the realm for level 3 instead of the number.
        Assert.Equal("金丹级后开启", Prompt);
        Assert.DoesNotContain("Signal", Output);

        修真_顶部角色信息视图.等级 = 3;
        button.Click();
        Assert.Contains("Signal 修真/打开背包", Output);
        Assert.Equal("空节点", flow.flow.activeNode.nodeName);
    }

    [Fact]
    public void TopViewGateChecksTheBoundLevel()
    {
        var flow = Flow("二级视图控制器", "空节点");
        var top = Add<顶部角色信息视图>(v => v.等级 = 4);
        var button = Button(5);
        button.Click();
        // Level 4 is below 5, and this prompt gives the level number with the 级后开启 suffix.
        Assert.Equal("5级后开启", Prompt);
        Assert.DoesNotContain("Signal", Output);

        top.等级 = 5;
        button.Click();
        Assert.Contains("Signal 修真/打开背包", Output);
        Assert.Equal("空节点", flow.flow.activeNode.nodeName);
    }
}
