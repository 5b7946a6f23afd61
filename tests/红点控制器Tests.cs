/*
 * Checks that 红点控制器 hides its RedItem when clicked, and that this hidden state is kept per
 * Game0.AddressableLevelName.
 */
using Doozy.Runtime.UIManager.Components;
using UnityEngine;
using Xunit;

public class 红点控制器Tests : World
{
    public 红点控制器Tests() : base("buttons.json") { }

    [Fact]
    public void ClickHidesTheDotForThisSceneOnly()
    {
        Game0.AddressableLevelName = "修真";
        var dot = new GameObject("新");
        Add<红点控制器>(c => c.RedItem = dot).GetComponent<UIButton>().Click();
        Assert.False(dot.activeSelf);

        var again = new GameObject("新");
        // A new controller in the same scene is expected to start with its dot hidden, so the
        // click is remembered across instances.
        Add<红点控制器>(c => c.RedItem = again);
        Assert.False(again.activeSelf);

        Game0.AddressableLevelName = "洪荒";
        var other = new GameObject("新");
        other.SetActive(false);
        Add<红点控制器>(c => c.RedItem = other);
        // In another scene, the dot is shown again, even though it started inactive.
        Assert.True(other.activeSelf);
    }
}
