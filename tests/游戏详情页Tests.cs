/*
 * Checks that the static 游戏详情页.Show activates the panel, sets content and button label, and shows
 * the download button only when asked. Its forward button passes the app id and url to
 * JavaManager's UpdateOtherApp.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class 游戏详情页Tests : World
{
    public 游戏详情页Tests() : base("buttons.json") { }

    [Fact]
    public void ShowFillsThePageAndForwardOpensTheApp()
    {
        Add<JavaManager>();
        var page = Add<游戏详情页>(p =>
        {
            p.Panel = new GameObject("Panel");
            p.ContentText = Add<Text>();
            p.DownloadButton = new GameObject("Download");
            p.DownloadLabelText = Add<Text>();
        });
        page.Panel.SetActive(false);
        游戏详情页.Show("一款修仙游戏", "下载", false, "id1", "url1");
        Assert.True(page.Panel.activeSelf);
        // A false third argument keeps the download button hidden, even while the panel is shown.
        Assert.False(page.DownloadButton.activeSelf);
        Assert.Equal("一款修仙游戏", page.ContentText.text);
        Assert.Equal("下载", page.DownloadLabelText.text);

        游戏详情页.Show("洪荒", "安装", true, "com.hh", "http://hh.apk");
        Assert.True(page.DownloadButton.activeSelf);
        // The forward button uses the id and url from the latest Show call, not the first one.
        page.点击跳转按钮();
        Assert.Contains("UpdateOtherApp(com.hh, http://hh.apk)", Output);
    }
}
