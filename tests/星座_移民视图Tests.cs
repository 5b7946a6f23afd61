/*
 * Tests the server-selection view 星座_移民视图, whose data come from web requests answered by
 * views.json. With a logged-in user it lists server groups and the servers of the selected group.
 * Picking a server stores its id and name in PlayerPrefs and moves the flow to 游戏登陆. A UserId of 0
 * sends no request, and a failing load shows a prompt. The static 加载默认服务器 also updates 游戏登录视图.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class 星座_移民视图Tests : World
{
    public 星座_移民视图Tests() : base("views.json") { }

    /// <summary>
    /// Sets GameManager.GameId and the "UserId" pref, shows the view, then runs three frames so the
    /// web reply is applied before asserting.
    /// </summary>
    static 星座_移民视图 Show(int gameId = 3, int userId = 9)
    {
        Add<GameManager>(g => g.GameId = gameId);
        PlayerPrefs.SetInt("UserId", userId);
        var view = Add<星座_移民视图>();
        Frames();
        view.OnShowStart();
        Frames(3);
        return view;
    }

    [Fact]
    public void ShowListsGroupsAndServersWithARoleAndPickingOneSavesIt()
    {
        var flow = Flow("洪荒", "游戏登陆");
        var view = Show();
        Assert.Equal(new[] { "已有角色", "推荐" }, view.服务器分组列表.Select(g => g.分组名字));
        // Only the first group, "已有角色", starts selected, and its servers show the player's level
        // and role.
        Assert.Equal(new[] { true, false }, view.服务器分组列表.Select(g => g.已选中));
        var server = Assert.Single(view.选择分区列表);
        Assert.Equal((5, "一区", 30, "张三"), (server.分区Id, server.分区名字, server.等级, server.角色名字));
        Assert.True(server.是否显示角色信息);
        Assert.False(server.是否新区);

        server.选择分区按钮.Execute();
        Assert.Equal(5, PlayerPrefs.GetInt("服务器ID"));
        Assert.Equal("一区", PlayerPrefs.GetString("服务器名"));
        // Choosing a server also moves the flow back to the 游戏登陆 node.
        Assert.Equal("游戏登陆", flow.flow.activeNode.nodeName);
    }

    [Fact]
    public void ChoosingAGroupSelectsOnlyItAndReplacesTheServers()
    {
        var view = Show();
        view.服务器分组列表[1].选择分组按钮.Execute();
        Frames(3);
        // Selecting the second group deselects the first, so only one group is selected at a time.
        Assert.Equal(new[] { false, true }, view.服务器分组列表.Select(g => g.已选中));
        var server = Assert.Single(view.选择分区列表);
        Assert.Equal("二区", server.分区名字);
        Assert.True(server.是否新区);
        // A new server hides role info and shows its opening time instead.
        Assert.True(server.是否显示开区时间);
        Assert.Equal("明日10点", server.开区时间);
        Assert.False(server.是否显示角色信息);
    }

    [Fact]
    public void NothingLoadsWithoutALoggedInUser()
    {
        var before = Web.Requests.Count;
        var view = Show(userId: 0);
        // With UserId 0, the request count is unchanged and the group list stays empty.
        Assert.Equal(before, Web.Requests.Count);
        Assert.Empty(view.服务器分组列表);
    }

    [Fact]
    public void FailedLoadShowsThePrompt()
    {
        // GameId 4 makes the load fail, which shows "读取用户信息失败" and leaves the list empty.
        var view = Show(gameId: 4);
        Assert.Equal("读取用户信息失败", Prompt);
        Assert.Empty(view.服务器分组列表);
    }

    [Fact]
    public void DefaultServerIsSavedAndShownOnTheLoginScreen()
    {
        Add<JavaManager>();
        var login = Add<游戏登录视图>();
        Show();
        星座_移民视图.加载默认服务器();
        Frames(3);
        // The default server's id 8 and name "八区" are saved, and the login view's 所选大区 picks up
        // the same name.
        Assert.Equal(8, PlayerPrefs.GetInt("服务器ID"));
        Assert.Equal("八区", PlayerPrefs.GetString("服务器名"));
        Assert.Equal("八区", login.所选大区);
    }
}
