/*
 * Checks that clicking the UIButton on an 打开浏览器 passes its Url to Application.OpenURL, as seen in
 * Output.
 */
using Doozy.Runtime.UIManager.Components;
using Xunit;

public class 打开浏览器Tests : World
{
    public 打开浏览器Tests() : base("buttons.json") { }

    [Fact]
    public void ClickOpensTheUrl()
    {
        Add<打开浏览器>(b => b.Url = "https://example.com/a").GetComponent<UIButton>().Click();
        Assert.Contains("Application.OpenURL: https://example.com/a", Output);
    }
}
