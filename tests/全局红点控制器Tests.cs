/*
 * Checks that a red dot starts shown and that clicking its button hides it. The hidden state
 * carries over to a new dot with the same name after the level name changes.
 */
using Doozy.Runtime.UIManager.Components;
using UnityEngine;
using Xunit;

public class 全局红点控制器Tests : World
{
    public 全局红点控制器Tests() : base("buttons.json") { }

    [Fact]
    public void ClickHidesTheDotInEveryScene()
    {
        var dot = new GameObject("活动");
        dot.SetActive(false);
        var button = Add<全局红点控制器>(c => c.RedItem = dot);
        Frames();
        Assert.True(dot.activeSelf);
        button.GetComponent<UIButton>().Click();
        Assert.False(dot.activeSelf);

        Game0.AddressableLevelName = "洪荒";
        var again = new GameObject("活动");
        Add<全局红点控制器>(c => c.RedItem = again);
        Frames();
        Assert.False(again.activeSelf);
    }
}
