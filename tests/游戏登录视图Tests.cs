/*
 * Tests 游戏登录视图 against web replies from login.json. It covers account and SMS login, which store
 * the user id and tokens and then read user info. The game start path depends on privacy consent,
 * login state, channel type, verification, dev mode and the logic-game id. It also covers password
 * change, logout, announcements, staff server switching, the test dialogs, and token refresh on an
 * unauthorised reply.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Hope.Common.Code;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class 游戏登录视图Tests : World
{
    public 游戏登录视图Tests() : base("login.json")
    {
        // Requests are cleared per test, so counts and "does not contain" checks only see this
        // test's traffic.
        Web.Requests.Clear();
    }

    /// <summary>
    /// Sets GameId, the user-info API path and the test server address, marks the user as verified
    /// and consenting, then shows the view. The extra frame lets any start-up requests complete.
    /// </summary>
    static 游戏登录视图 Show(int gameId = 3, int userId = 7)
    {
        Add<JavaManager>();
        Add<GameManager>(g => { g.GameId = gameId; g.ProdServerApi = "userinfo"; g.TestServerUrl = "test:5055"; });
        PlayerPrefs.SetInt("UserId", userId);
        PlayerPrefs.SetInt("china_ok", 1);
        PlayerPrefs.SetInt("同意隐私政策", 1);
        var vm = Add<游戏登录视图>();
        Frames();
        vm.OnShowStart();
        Frames();
        return vm;
    }

    /// <summary>
    /// Points JavaManager.ApiHost at a second host whose replies are failures, runs the action and
    /// three frames, then restores the host in finally so later tests are unaffected even if the
    /// action throws.
    /// </summary>
    static void OnOldHost(Action act)
    {
        JavaManager.ApiHost = "http://www.dalravan.com/old";
        try
        {
            act();
            Frames(3);
        }
        finally
        {
            JavaManager.ApiHost = "http://www.dalravan.com";
        }
    }

    /// <summary>
    /// Counts literal occurrences in Output; Regex.Escape keeps the parentheses in the searched
    /// text literal.
    /// </summary>
    int Count(string text) => Regex.Matches(Output, Regex.Escape(text)).Count;

    [Fact]
    public void AccountLoginStoresTokensAndReadsUserInfo()
    {
        // UserId 0 starts logged out, so the button sends an account login.
        var vm = Show(userId: 0);
        vm.账号 = "u";
        vm.密码 = "p";
        vm.立即登录按钮.Execute();
        // Credentials are posted in a data/attributes JSON body.
        Assert.Equal("{\"data\":{\"attributes\":{\"username\":\"u\",\"password\":\"p\"}}}", Web.LastBody);
        Frames(3);
        // User id 7 and both tokens come from the login reply, and user info is then fetched.
        Assert.Equal(7, PlayerPrefs.GetInt("UserId"));
        Assert.Equal("a", PlayerPrefs.GetString("Token"));
        Assert.Equal("r", PlayerPrefs.GetString("RefreshToken"));
        Assert.True(vm.IsLogin);
        Assert.Equal("登录成功", Prompt);
        Assert.Contains("GET /api/userinfo", Web.Requests);
    }

    [Fact]
    public void FailedLoginShowsErrorAndStaysLoggedOut()
    {
        var vm = Show(userId: 0);
        int shown = 0;
        小提示视图.Instance.PropertyChanged += (s, e) => shown++;
        OnOldHost(() => vm.立即登录按钮.Execute());
        OnOldHost(() => vm.立即登录按钮.Execute());
        Assert.Equal("登录失败,请检查用户名和密码", Prompt);
        // Two failed logins raise two change notifications on 小提示视图.Instance, even though both
        // show the same text.
        Assert.Equal(2, shown);
        Assert.Equal(0, PlayerPrefs.GetInt("UserId"));
    }

    [Fact]
    public void PortalLoginHidesItsPanelAndStartsNoGame()
    {
        Add<JavaManager>();
        // With no GameManager, login goes through Game0. It hides the 登录/面板 view, reads userwechat
        // instead of userinfo, stores the nickname, and does not start a game.
        GameManager.Instance = null;
        Add<Game0>(g => g.登录面板 = View("登录", "面板"));
        var vm = Add<游戏登录视图>();
        Frames();
        vm.OnShowStart();
        Frames();
        vm.立即登录按钮.Execute();
        Frames(3);
        Assert.Contains("UIView 登录/面板: hide", Output);
        Assert.Contains("GET /api/userwechat", Web.Requests);
        Assert.DoesNotContain("GET /api/userinfo", Web.Requests);
        Assert.Equal("玩家", PlayerPrefs.GetString("Nickname"));
        Assert.DoesNotContain("点击了开始游戏按钮", Output);
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void LogicGameLoginLoadsDefaultServerInsteadOfUserInfo()
    {
        Add<星座_移民视图>();
        // GameId 130000 with a logged-out user selects the logic-game path. Login then loads the
        // default server "九区" through 星座_移民视图 instead of reading user info.
        var vm = Show(130000, 0);
        vm.立即登录按钮.Execute();
        Frames(3);
        Assert.Equal("九区", vm.所选大区);
        Assert.DoesNotContain("GET /api/userinfo", Web.Requests);
    }

    [Fact]
    public void SendCodeStartsCountdownAndAsksToWait()
    {
        var vm = Show(userId: 0);
        vm.手机号码 = "138";
        vm.发送验证码按钮.Execute();
        // The SMS request body carries the mobile number and type "login".
        Assert.Equal("{\"data\":{\"attributes\":{\"mobile\":\"138\",\"type\":\"login\"}}}", Web.LastBody);
        Assert.Equal("59秒后重发", vm.验证码按钮文字);
        Frames(15);
        vm.发送验证码按钮.Execute();
        // Fifteen default-length frames bring the countdown from 59 to 58. A second press during
        // the countdown only prompts and sends no new request.
        Assert.Equal("请耐心等待58秒", Prompt);
        Assert.Single(Web.Requests, "POST /api/sms/send?from=taptap");
    }

    [Fact]
    public void CountdownEndsAfterSixtySecondsAndAllowsResend()
    {
        var vm = Show(userId: 0);
        vm.发送验证码按钮.Execute();
        // Fifty-eight one-second frames leave 1 second. One more ends the countdown, restores the
        // label, and allows a second send.
        Frames(58, 1f);
        Assert.Equal("1秒后重发", vm.验证码按钮文字);
        Frames(1, 1f);
        Assert.Equal("获取验证码", vm.验证码按钮文字);
        vm.发送验证码按钮.Execute();
        Assert.Equal("59秒后重发", vm.验证码按钮文字);
        Assert.Equal(2, Web.Requests.Count(r => r.StartsWith("POST /api/sms/send")));
    }

    [Fact]
    public void ConfirmCodeVerifiesAndLogsIn()
    {
        var vm = Show(userId: 0);
        vm.手机号码 = "138";
        vm.验证码 = "1234";
        vm.确认验证码按钮.Execute();
        Assert.Contains("\"mobile\":\"138\",\"code\":\"1234\"", Web.LastBody);
        Frames(3);
        // A verified code logs in as user 8 with token "b" and reports a mobile registration
        // event.
        Assert.Equal(8, PlayerPrefs.GetInt("UserId"));
        Assert.Equal("b", PlayerPrefs.GetString("Token"));
        Assert.Contains("SendEventRegister(mobile)", Output);
    }

    [Fact]
    public void StartGameConnectsToTheUsersServer()
    {
        var vm = Show();
        vm.开始游戏按钮.Execute();
        Frames(3);
        // The game server address comes from the user-info reply, and the status text changes
        // while connecting.
        Assert.Contains("Photon: connect s1.example.com:5055", Output);
        Assert.Equal("正在连接服务器", vm.网络状态);
    }

    [Fact]
    public void StartAndChooseServerNeedPrivacyConsentAndLogin()
    {
        var vm = Show(userId: 0);
        // Without consent, start only prompts and does not open the account page.
        vm.同意隐私政策 = false;
        vm.开始游戏按钮.Execute();
        Assert.Equal("需要阅读并接受隐私政策", Prompt);
        Assert.False(vm.显示账号登录页面);
        vm.同意隐私政策 = true;
        vm.开始游戏按钮.Execute();
        // With consent but no login, both start and choose-server open the account login page.
        Assert.True(vm.显示账号登录页面);
        vm.显示账号登录页面 = false;
        vm.选择服务器按钮.Execute();
        Assert.True(vm.显示账号登录页面);
        JavaManager.ChannelType = "TapTap";
        vm.开始游戏按钮.Execute();
        vm.选择服务器按钮.Execute();
        // With a third-party ChannelType, both buttons call ThirdLogin instead, and nothing
        // connects.
        Assert.Equal(2, Count("ThirdLogin(TapTap)"));
        Assert.Equal(0, Count("Photon: connect"));
    }

    [Fact]
    public void UnverifiedPlayerGetsAntiAddictionExceptOnKuaiBao()
    {
        var vm = Show();
        PlayerPrefs.SetInt("china_ok", 0);
        vm.开始游戏按钮.Execute();
        Frames(3);
        // An unverified player (china_ok 0) triggers the FCM call with user id 7 instead of
        // connecting. A second ChannelType value skips that check and connects.
        Assert.Contains("FCM(, 7)", Output);
        Assert.DoesNotContain("Photon: connect", Output);
        JavaManager.ChannelType = "KuaiBao";
        vm.开始游戏按钮.Execute();
        Frames(3);
        Assert.Contains("Photon: connect s1.example.com:5055", Output);
    }

    [Fact]
    public void LogicGameConnectsToItsLogicPlayer()
    {
        GameManager.PlayerId = 0;
        PlayerPrefs.SetInt("服务器ID", 9);
        PlayerPrefs.SetString("服务器名", "九区");
        var vm = Show(130000);
        // The logic-game view reads the saved server name at show time.
        Assert.Equal("九区", vm.所选大区);
        vm.开始游戏按钮.Execute();
        Frames(3);
        // Connecting in the logic game takes the player id 42 from the reply and connects to the
        // logic address.
        Assert.Equal(42, GameManager.PlayerId);
        Assert.Contains("Photon: connect logic:1", Output);
    }

    [Fact]
    public void DevModeConnectsToTheTestServer()
    {
        var vm = Show();
        GameManager.Instance.开发模式 = true;
        vm.开始游戏按钮.Execute();
        Frames(3);
        Assert.Contains("Photon: connect test:5055", Output);
        Assert.DoesNotContain("connect s1", Output);
        // Dev mode connects to TestServerUrl instead of the production server and prompts with
        // that address.
        Assert.Equal("A进入开发者模式:test:5055", Prompt);
    }

    [Fact]
    public void StartGameWithoutServerInfoAsksToLogInAgain()
    {
        var vm = Show();
        GameManager.Instance.ProdServerApi = "none";
        vm.开始游戏按钮.Execute();
        Frames(3);
        // ProdServerApi "none" yields no server info, so start prompts to log out and retry and
        // does not connect.
        Assert.Equal("请退出登录后重试", Prompt);
        Assert.DoesNotContain("Photon: connect", Output);
    }

    [Fact]
    public void ChangePasswordSendsTheNicknameAndPasswords()
    {
        PlayerPrefs.SetString("Nickname", "bob");
        var vm = Show();
        vm.打开修改密码界面按钮.Execute();
        // The change-password dialog is pre-filled from the "Nickname" pref.
        Assert.Equal("bob", vm.Username);
        vm.Password = "o";
        vm.Password1 = "n";
        vm.Password2 = "m";
        vm.确认修改密码按钮.Execute();
        Frames(2);
        Assert.Contains("POST /api/account/update", Web.Requests);
        // The change request is form-encoded with the username and the three password fields in
        // order.
        Assert.Equal("username=bob&password=o&password1=n&password2=m", Web.LastBody);
        Assert.Equal("恭喜您修改成功", Prompt);
    }

    [Fact]
    public void LogoutClearsTheAccountAndConsent()
    {
        var vm = Show();
        vm.退出登录按钮.Execute();
        Assert.Equal(0, PlayerPrefs.GetInt("UserId"));
        Assert.Equal("未登录", vm.Nickname);
        // Logout clears the user id, the nickname and the privacy consent, and calls the device
        // Logout.
        Assert.False(vm.同意隐私政策);
        Assert.Contains("Logout()", Output);
    }

    [Fact]
    public void ChooseServerOpensTheMigrationNode()
    {
        var flow = Flow("洪荒", "移民");
        var vm = Show();
        vm.选择服务器按钮.Execute();
        Assert.Equal("移民", flow.flow.activeNode.nodeName);
    }

    [Fact]
    public void AnnouncementBadgeAndServerEventCallTheDevice()
    {
        Add<JavaManager>();
        var vm = Add<游戏登录视图>();
        Frames();
        vm.打开公告按钮.Execute();
        vm.检查红点按钮.Execute();
        Push(SubEventCode.强制打开公告);
        // The announcement button and the forced-announcement event each open the panel once,
        // while only the check button asks for badge details.
        Assert.Equal(2, Count("TapBillboardOpenPanel()"));
        Assert.Equal(1, Count("GetBadgeDetails()"));
        JavaManager.Instance.OnBadgeDetails("1");
        // The badge flag follows the device reply: "1" shows it, and "0" hides it.
        Assert.True(vm.显示公告红点);
        JavaManager.Instance.OnBadgeDetails("0");
        Assert.False(vm.显示公告红点);
    }

    [Fact]
    public void DisabledViewIgnoresForcedAnnouncement()
    {
        Add<JavaManager>();
        var vm = Add<游戏登录视图>();
        vm.gameObject.SetActive(false);
        Push(SubEventCode.强制打开公告);
        // While the view's object is inactive, the forced-announcement event does not open the
        // panel.
        Assert.Equal(0, Count("TapBillboardOpenPanel()"));
    }

    [Fact]
    public void ShowsVersionWithAssetVersionAndGameIntro()
    {
        JavaManager.VersionCode = 12;
        var vm = Show();
        Frames(2);
        // The version text joins VersionCode 12 with an asset version of 1, and the intro text
        // comes from the loaded data.
        Assert.Equal("版本号:12（1）", vm.Version);
        Assert.Equal("修仙游戏", vm.游戏介绍);
    }

    [Fact]
    public void ServerSwitchTogglesDevModeForStaff()
    {
        PlayerPrefs.SetString("_server_url", "s1.dalravan.com:5055");
        // User 31 may switch. Each press toggles dev mode and toasts the target server with its
        // mode.
        var vm = Show(userId: 31);
        vm.切换服务器.Execute();
        Assert.True(GameManager.Instance.开发模式);
        Assert.Contains("ShowToast(test:5055(开发模式), 1)", Output);
        vm.切换服务器.Execute();
        Assert.False(GameManager.Instance.开发模式);
        Assert.Contains("ShowToast(s1:5055(生产模式), 1)", Output);
    }

    [Fact]
    public void ServerSwitchDoesNothingForOtherUsers()
    {
        var vm = Show();
        vm.切换服务器.Execute();
        Assert.False(GameManager.Instance.开发模式);
        // For user 7, the switch neither toggles dev mode nor shows a toast.
        Assert.DoesNotContain("ShowToast", Output);
    }

    [Fact]
    public void TestButtonsShowBubblePromptAndConfirm()
    {
        var prefab = new GameObject("泡").AddComponent<MessagePopItem>();
        prefab.MyText = prefab.gameObject.AddComponent<Text>();
        Add<新版冒泡消息控制器>(c => { c.PrefabItem = prefab; c.速率 = 0.1f; });
        var tip = Add<提示框视图>();
        var confirm = Add<确认框视图>();
        var vm = Show();
        vm.冒泡消息测试按钮.Execute();
        vm.提示框测试按钮.Execute();
        vm.确认框测试按钮.Execute();
        Frames(3);
        // The three test buttons show a bubble, a tip dialog with fixed title and content, and a
        // confirm dialog. Confirming writes its message to Output.
        Assert.Contains("Text 泡(Clone): 经验值+100000", Output);
        Assert.Equal(("title", "content", true), (tip.标题, tip.内容, tip.是否显示));
        Assert.True(confirm.是否显示);
        confirm.确认按钮.Execute();
        Frames(3);
        Assert.Contains(": 你点击了确定按钮", Output);
    }

    [Fact]
    public void UnauthorizedCallRefreshesTheToken()
    {
        var vm = Show();
        GameManager.Instance.ProdServerApi = "expired";
        vm.立即登录按钮.Execute();
        Frames(3);
        // An unauthorised reply posts the stored refresh token "r", saves the new tokens "a2" and
        // "r2", and asks the user to retry.
        Assert.Equal("{\"data\":{\"attributes\":{\"refresh_token\":\"r\"}}}", Web.LastBody);
        Assert.Equal("a2", PlayerPrefs.GetString("Token"));
        Assert.Equal("r2", PlayerPrefs.GetString("RefreshToken"));
        Assert.Equal("请重试", Prompt);
    }

    [Fact]
    public void FailedRefreshAsksToLogInAgain()
    {
        var vm = Show();
        OnOldHost(() => vm.确认修改密码按钮.Execute());
        // When the refresh itself fails on the second host, the user is told to log out and log in
        // again.
        Assert.Contains("POST /old/api/refresh-token", Web.Requests);
        Assert.Equal("用户身份信息过期，请退出登录后，重新登录。", Prompt);
    }
}
