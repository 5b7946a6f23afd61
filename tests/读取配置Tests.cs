/*
 * Drives 读取配置 buttons against the buttons.json fixture: id 1 shows a notice, id 2 a config error
 * for a null body, and id 3 gets HTTP 500 and shows no dialog.
 */
using Doozy.Runtime.UIManager.Components;
using Xunit;

public class 读取配置Tests : World
{
    public 读取配置Tests() : base("buttons.json") { }

    /// <summary>
    /// Frames() advances frames so the click's response is handled before the caller asserts.
    /// </summary>
    static 提示框视图 Click(int id)
    {
        var dialog = Add<提示框视图>();
        Add<读取配置>(b => b.Id = id).GetComponent<UIButton>().Click();
        Frames();
        return dialog;
    }

    [Fact]
    public void ClickShowsTheNotice()
    {
        var dialog = Click(1);
        Assert.Equal("公告", dialog.标题);
        Assert.Equal("今日维护", dialog.内容);
        Assert.True(dialog.是否显示);
    }

    [Fact]
    public void NullBodyShowsConfigError()
    {
        var dialog = Click(2);
        Assert.Equal("读取配置", dialog.标题);
        Assert.Equal("配置错误(2)", dialog.内容);
    }

    [Fact]
    public void HttpErrorShowsNoDialog()
    {
        var dialog = Click(3);
        Assert.Contains("-> 500", Output);
        Assert.False(dialog.是否显示);
    }
}
