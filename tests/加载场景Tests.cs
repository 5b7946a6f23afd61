/*
 * Checks the scene-loading button. Level1 loads at once, other scenes need a login and then
 * privacy consent, and a button with the game off shows the details page instead of loading.
 */
using Doozy.Runtime.UIManager.Components;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class 加载场景Tests : World
{
    public 加载场景Tests() : base("buttons.json") { }

    /// <summary>
    /// Builds a load button for the scene, with 简介 as the description that the details page shows.
    /// </summary>
    static UIButton Button(string scene, bool start = true)
    {
        return Add<加载场景>(b => { b.场景名字 = scene; b.开启游戏 = start; b.说明 = "简介"; }).GetComponent<UIButton>();
    }

    [Fact]
    public void Level1LoadsWithoutLoginOrConsent()
    {
        Add<游戏登录视图>();
        Button("Level1").Click();
        Frames();
        Assert.Equal("Level1", Game0.AddressableLevelName);
        Assert.Contains("Addressables.LoadSceneAsync: Level1 (Single)", Output);
    }

    [Fact]
    public void NotLoggedInOpensTheLoginPanel()
    {
        var panel = View("Game0", "登录面板");
        // With no login, the click prompts, opens the login panel and loads nothing.
        Add<Game0>(g => g.登录面板 = panel);
        Button("修真").Click();
        Frames();
        Assert.Equal("还未登录", Prompt);
        Assert.True(panel.isVisible);
        Assert.DoesNotContain("LoadSceneAsync", Output);
    }

    [Fact]
    public void LoggedInPlayerNeedsPrivacyConsentInThePortal()
    {
        // A stored UserId counts as logged in, so only the privacy consent gate remains.
        PlayerPrefs.SetInt("UserId", 5);
        Add<JavaManager>();
        var login = Add<游戏登录视图>();
        var button = Button("修真");
        button.Click();
        Frames();
        Assert.Equal("需要阅读并接受隐私政策", Prompt);
        Assert.DoesNotContain("LoadSceneAsync", Output);

        PlayerPrefs.SetInt("同意隐私政策", 1);
        // Consent is stored first, and the login view is shown again before the next click.
        login.OnShowStart();
        Frames();
        button.Click();
        Frames();
        Assert.Contains("Addressables.LoadSceneAsync: 修真 (Single)", Output);
    }

    [Fact]
    public void GameOffShowsTheDetailsPage()
    {
        var page = Add<游戏详情页>(p =>
        {
            p.Panel = new GameObject("Panel");
            p.ContentText = Add<Text>();
            p.DownloadButton = new GameObject("Download");
            p.DownloadLabelText = Add<Text>();
        });
        // With the game off, the click fills the details page without any frame being run.
        Button("修真", false).Click();
        Assert.Equal("简介", page.ContentText.text);
        Assert.DoesNotContain("LoadSceneAsync", Output);
    }
}
