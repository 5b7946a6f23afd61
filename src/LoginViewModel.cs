/*
 * Drives the login screen: it binds the screen's buttons to handlers, signs the player in by
 * password, SMS code or a channel's third-party login, and then connects to a game server. OnStart
 * creates every command and starts the version and description loads, and ShowAsync later sets the
 * started flag and reloads the stored login state. A successful login goes to OnUserLoginSuccess,
 * which stores the id and tokens in PlayerPrefs and fetches user info. That answer stores the
 * server address and the verification flag, and can call 点击开始游戏按钮 again. EnterGameAsync checks
 * login, verification and a known server before calling NetworkFactory.Connect, and PlayerPrefs
 * keys such as "UserId", "Token", "RefreshToken" and "china_ok" are the state these steps share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Doozy.Runtime.Signals;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Peppermint.DataBinding;
using UnityEngine;
using UnityEngine.Networking;

//游戏登录视图
public class 游戏登录视图 : BaseViewModel<游戏登录视图>
{

    public static string Unionid;
    /// <summary>
    /// Seconds left before another SMS code may be requested. 点击发送验证码按钮 sets it to 60 and CountDown
    /// lowers it to 0; while it is above 0, a new request is refused.
    /// </summary>
    byte _remainSecond;
    private string _游戏介绍;

    public string 游戏介绍
    {
        get { return this._游戏介绍; }

        set { this.SetProperty(ref this._游戏介绍, value, "游戏介绍"); }
    }

    /// <summary>
    /// True only when the stored "china_ok" value is exactly 1. A missing key reads as 0 and counts
    /// as not verified, as does any other number the server stores.
    /// </summary>
    public static bool IsChinaVerify
    {
        get
        {
            return PlayerPrefs.GetInt("china_ok", 0) == 1;
        }
    }

    private void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so the forced-announcement event reaches this
        // view only while it is enabled.
        NetworkFactory.AddSubEventListener(Hope.Common.Code.SubEventCode.强制打开公告, this.On强制打开公告);
    }

    private void OnDisable()
    {
        NetworkFactory.RemoveSubEventListener(Hope.Common.Code.SubEventCode.强制打开公告, this.On强制打开公告);
    }

    private void On强制打开公告(EventData response)
    {
        On打开公告按钮();
    }

    private void OnSignal(Signal signal)
    {
        Debug.LogFormat("OnSignal here");
    }

    protected override void OnStart()
    {
        // Every command the view binds is created here, so none of the command properties is set
        // before OnStart runs.
        this.打开公告按钮 = new DelegateCommand(On打开公告按钮);
        this.检查红点按钮 = new DelegateCommand(On检查红点按钮);
        this.开始游戏按钮 = new DelegateCommand(点击开始游戏按钮);
        this.退出登录按钮 = new DelegateCommand(点击退出登录按钮);
        this.冒泡消息测试按钮 = new DelegateCommand(点击冒泡消息测试按钮);
        this.提示框测试按钮 = new DelegateCommand(点击提示框测试按钮);
        this.确认框测试按钮 = new DelegateCommand(点击确认框测试按钮);
        this.检查更新按钮 = new DelegateCommand(点击检查更新按钮);
        this.切换服务器 = new DelegateCommand(点击切换服务器按钮);
        this.账号登录按钮 = new DelegateCommand(点击账号登录按钮);
        this.立即登录按钮 = new DelegateCommand(点击立即登录按钮);
        this.返回首页按钮 = new DelegateCommand(点击返回首页按钮);
        this.发送验证码按钮 = new DelegateCommand(点击发送验证码按钮);
        this.确认验证码按钮 = new DelegateCommand(点击确认验证码按钮);
        this.打开修改密码界面按钮 = new DelegateCommand(On打开修改密码界面按钮);
        this.确认修改密码按钮 = new DelegateCommand(On确认修改密码按钮);
        this.选择服务器按钮 = new DelegateCommand(点击选择服务器按钮);
        this.切换至手机号登录 = new DelegateCommand(点击切换至手机号登录);
        this.切换至账号登录 = new DelegateCommand(点击切换至账号登录);
        // The screen starts in phone-number mode with both login pages hidden, and the code button
        // shows its idle text.
        this.通过手机号登录 = true;
        this.显示账号登录页面 = false;
        this.显示单纯手机登录页面 = false;
        this.验证码按钮文字 = "获取验证码";
        this.Version = "版本号:" + JavaManager.VersionCode;
        // Reads the server address that GetUserInfo saved under the same level-specific key, so a
        // returning player can connect without fetching user info again.
        this.targetServerUrl = PlayerPrefs.GetString(Game0.AddressableLevelName + "_server_url");
        StartCoroutine(SyncVersion());
        // The game description request needs GameManager.Instance for its GameId, so it is only
        // started when that instance exists.
        if (null != GameManager.Instance)
        {
            StartCoroutine(LoadGameContent());
        }

    }
    string targetServerUrl;

    /// <summary>
    /// With no user signed in (UserId 0), the lower-cased channel type picks a third-party login by
    /// substring match, and any other channel opens the account login page. A signed-in user opens
    /// the server-move node instead. EnterGameAsync uses the same channel checks.
    /// </summary>
    private void 点击选择服务器按钮()
    {
        if (GameManager.UserId == 0)
        {
            Debug.LogFormat("还未登录:" + JavaManager.ChannelType.ToLower());
            if (JavaManager.ChannelType.ToLower().Contains("taptap"))
            {
                Debug.LogFormat("还未登录111");
                JavaManager.Instance.ThirdLogin("TapTap");
            }
            else if (JavaManager.ChannelType.ToLower().Contains("kuaibao"))
            {
                JavaManager.Instance.ThirdLogin("KuaiBao");
            }
            else if (JavaManager.ChannelType.ToLower().Contains("youlong"))
            {
                JavaManager.Instance.ThirdLogin("YouLong");
            }
            else
            {
                显示账号登录页面 = true;
            }
        }
        else
        {
            GraphNodeLoader.OpenNode("洪荒", "移民");
        }
    }

    private void On检查红点按钮()
    {
        JavaManager.Instance.GetBadgeDetails();
    }

    private void On打开公告按钮()
    {
        JavaManager.Instance.TapBillboardOpenPanel();
    }

    /// <summary>
    /// Fills 游戏介绍 with the raw response text for this game's id. On an HTTP or network error the
    /// property keeps its old value, and no message is shown.
    /// </summary>
    IEnumerator LoadGameContent()
    {
        string requestUrl = string.Format("{0}/api/games/{1}", "http://www.dalravan.com", GameManager.Instance.GameId);

        using (UnityWebRequest www = UnityWebRequest.Get(requestUrl))
        {
            yield return www.SendWebRequest();

            if (!www.isHttpError && !www.isNetworkError)
            {
                游戏介绍 = www.downloadHandler.text;
            }
        }

    }
    private void On确认修改密码按钮()
    {
        StartCoroutine(UpdateAccount());
    }

    /// <summary>
    /// Pre-fills the editable username with the current nickname before the password form is used.
    /// </summary>
    private void On打开修改密码界面按钮()
    {
       
        Username = Nickname;
    }

    /// <summary>
    /// Sends the username and the three password fields as a form-encoded body with the stored
    /// access token as a Bearer header. A null field is sent as an empty value, and each value is
    /// URI-escaped so characters such as &amp; or = do not split the form.
    /// </summary>
    IEnumerator UpdateAccount()
    {
        string token = PlayerPrefs.GetString("Token");
        string requestUrl = JavaManager.ApiHost + "/api/account/update";
        string form = string.Format("username={0}&password={1}&password1={2}&password2={3}", Uri.EscapeDataString(this.Username ?? ""), Uri.EscapeDataString(this.Password ?? ""), Uri.EscapeDataString(this.Password1 ?? ""), Uri.EscapeDataString(this.Password2 ?? ""));
        Debug.Log("------UpdateAccount------" + JavaManager.ApiHost + "/api/account/update");
        // The passwords go in the POST body, not in the URL that servers and proxies log.
        using (UnityWebRequest www = new UnityWebRequest(requestUrl, "POST"))
        {
            www.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(form));
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            www.SetRequestHeader("Authorization", "Bearer " + token);
            www.SetRequestHeader("Accept", "application/json");
           
            yield return www.SendWebRequest();


            // NetworkFactory.PostRequest receives the finished request and the failure text; the
            // success callback shown here only displays the confirmation message.
            NetworkFactory.PostRequest(www, "读取用户信息失败", (str) => { 小提示视图.ShowMessage("恭喜您修改成功"); });
        }

    }

    private void 点击切换至账号登录()
    {
        通过手机号登录 = false;
    }

    private void 点击切换至手机号登录()
    {
        通过手机号登录 = true;
    }

    #region 手机号登录

    /// <summary>
    /// Counts down by restarting itself once a second. It lowers the counter before showing it, so
    /// a start value of 60 shows "59秒后重发" at once and the idle text comes back after 59 more
    /// seconds. Because the field is a byte, the &lt;= 0 check works the same as == 0.
    /// </summary>
    IEnumerator CountDown()
    {
        _remainSecond--;
        if (_remainSecond <= 0)
        {
            验证码按钮文字 = "获取验证码";
            yield break;
        }

        验证码按钮文字 = _remainSecond.ToString() + "秒后重发";
        yield return new WaitForSeconds(1);
        StartCoroutine(CountDown());

    }

    /// <summary>
    /// Sends the phone number and the typed code with register set to "1", so the same request both
    /// logs in and can create an account. On success it runs the same steps as password login and
    /// also reports a mobile registration event.
    /// </summary>
    private void 点击确认验证码按钮()
    {
        var data = new Dictionary<string, string>();
        data.Add("mobile", 手机号码);
        data.Add("code", 验证码);
        data.Add("register", "1");
        data.Add("type", "login");
        data.Add("register_reason", "APP注册_" + Application.platform.ToString());
        StartCoroutine(
                NetworkFactory.SendHttpPost("sms/verify", "注册失败", data, (str) =>
                {
                    // Privacy consent is set before OnUserLoginSuccess, because the user-info
                    // answer can call 点击开始游戏按钮, which refuses to continue without consent outside
                    // cluster mode. The setter only keeps the value once started is true.
                    同意隐私政策 = true;
                    // Marks the account as verified for now. GetUserInfo later overwrites
                    // "china_ok" with the server's value.
                    PlayerPrefs.SetInt("china_ok", 1);
                    小提示视图.ShowMessage("登录成功");
                    显示账号登录页面 = false;
                    显示单纯手机登录页面 = false;
                    OnUserLoginSuccess(str);
                    JavaManager.Instance.SendEventRegister("mobile");
                })
            );
    }

    /// <summary>
    /// The countdown starts before the request is sent, so the button stays locked for the full
    /// minute even if sending fails.
    /// </summary>
    private void 点击发送验证码按钮()
    {
        if (_remainSecond > 0)
        {
            小提示视图.ShowMessage(string.Format("请耐心等待{0}秒", _remainSecond));
            return;
        }
        Debug.LogFormat("获取验证码");

        var data = new Dictionary<string, string>();
        data.Add("mobile", 手机号码);
        data.Add("type", "login");
        _remainSecond = 60;
        StartCoroutine(CountDown());

        StartCoroutine(
                NetworkFactory.SendHttpPost("sms/send?from=taptap", "获取验证码失败", data, (str) =>
                {
                    小提示视图.ShowMessage("验证码发送成功，请查收。");
                })
            );
    }
    #endregion

    void 点击返回首页按钮()
    {
        显示账号登录页面 = false;
        显示单纯手机登录页面 = false;
    }

    /// <summary>
    /// Logs in with the typed account and password. The success path matches the SMS login without
    /// the registration event, and the failure text is handed to NetworkFactory.SendHttpPost.
    /// </summary>
    void 点击立即登录按钮()
    {
        Debug.LogFormat("开始登录了 {0}", PlayerPrefs.GetInt("UserId"));
        var data = new Dictionary<string, string>();
        data.Add("username", this.账号);
        data.Add("password", this.密码);

        StartCoroutine(NetworkFactory.SendHttpPost("loginV2", "登录失败,请检查用户名和密码", data, (str) =>
        {
            同意隐私政策 = true;
            PlayerPrefs.SetInt("china_ok", 1);
            小提示视图.ShowMessage("登录成功");
            显示账号登录页面 = false;
            显示单纯手机登录页面 = false;
            OnUserLoginSuccess(str);
        }));
    }

    /// <summary>
    /// A user who is already signed in is pointed to the start button instead of being shown the
    /// login page again.
    /// </summary>
    private void 点击账号登录按钮()
    {
        if (GameManager.UserId > 0)
        {
            小提示视图.ShowMessage("请点击开始游戏");
            return;
        }
        显示账号登录页面 = true;
    }

    /// <summary>
    /// Loads the addressable text asset "version" and shows it next to the app version code. For
    /// example, version code 12 and asset text "345" give "版本号:12（345）". If the handle is invalid,
    /// only a toast is shown and nothing is released; if the load fails, the handle is released
    /// before stopping.
    /// </summary>
    IEnumerator SyncVersion()
    {
        var asyncHandler = UnityEngine.AddressableAssets.Addressables.LoadAssetAsync<TextAsset>("version");
        yield return asyncHandler;

        if (!asyncHandler.IsValid())
        {
            JavaManager.Instance.ShowToast("获取版本号失败", 1);
            yield break;
        }
        if (asyncHandler.Status != UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Succeeded) { UnityEngine.AddressableAssets.Addressables.Release<UnityEngine.TextAsset>(asyncHandler); yield break; }
        string assetVersion = asyncHandler.Result.text;
        try
        {
            // When the text is not an integer, the exception is swallowed and AssetNumber keeps
            // its old value, but the label below still shows the raw text.
            GameManager.AssetNumber = Convert.ToInt32(assetVersion);
        }
        catch (Exception) { }
        this.Version = "版本号:" + JavaManager.VersionCode.ToString() + "（" + assetVersion + "）";
        UnityEngine.AddressableAssets.Addressables.Release<UnityEngine.TextAsset>(asyncHandler);
    }


    /// <summary>
    /// Handles the JSON body of any successful login. It reads the user id, access token and
    /// refresh token from data and data.attributes, stores them in PlayerPrefs, and refreshes the
    /// bound login fields. It then picks the next step by game. Game 130000 loads its default
    /// server. Other games fetch full user info. When GameManager.Instance is absent, Game0 is told
    /// of the login and only the nickname and verification data are fetched.
    /// </summary>
    public void OnUserLoginSuccess(string jsonData)
    {
        Debug.Log("user login success");
        JObject json = JObject.Parse(jsonData);
        int userId = Convert.ToInt32(Convert.ToString(json["data"]?["id"]));
        string accessToken = Convert.ToString(json["data"]?["attributes"]?["access_token"]);
        string refreshToken = Convert.ToString(json["data"]?["attributes"]?["refresh_token"]);

        PlayerPrefs.SetInt("UserId", userId);
        PlayerPrefs.SetString("Token", accessToken);
        PlayerPrefs.SetString("RefreshToken", refreshToken);

        Debug.Log(string.Format("userId={0}", userId));
        刷新登录信息();
        if (GameManager.Instance != null)
        {
            if (GameManager.Instance.GameId == 130000)
            {
                星座_移民视图.加载默认服务器();
            }
            else
            { 
                StartCoroutine(GetUserInfo());
            }
        }
        else
        {
            Game0.Instance.OnUserLoginSuccess();
            StartCoroutine(GetUserInfoOnly());
        }
        // Reports the login channel with the user id, whatever branch ran above. The success
        // callback does nothing, and the message is only the failure text passed to
        // NetworkFactory.
        StartCoroutine(NetworkFactory.SendHttpGet($"http://www.dalravan.com/api/user/update/channel?user_id={GameManager.UserId.ToString()}&source={JavaManager.ChannelType}", "快速创建角色失败,请稍后再试", (str) =>
        {
        }));
    }

    /// <summary>
    /// Requests the user record from the game's production API path using the stored token. The
    /// answer sets the server address, nickname and verification flag, and then either starts the
    /// anti-addiction check or starts the game again.
    /// </summary>
    IEnumerator GetUserInfo()
    {
        string token = PlayerPrefs.GetString("Token");

        string requestUrl = JavaManager.ApiHost + "/api/" + GameManager.Instance.ProdServerApi;

        Debug.Log("------GetUserInfo------" + requestUrl);
        using (UnityWebRequest www = UnityWebRequest.Get(requestUrl))
        {
            www.SetRequestHeader("Authorization", "Bearer " + token);
            www.SetRequestHeader("Accept", "application/json");

            yield return www.SendWebRequest();

            NetworkFactory.PostRequest(www, "读取用户信息失败", str =>
            {
                Debug.Log("user info=" + str);
                // JObject.Parse runs outside the try block, so the catch below only covers reading
                // and converting the fields, not malformed JSON.
                JObject json = JObject.Parse(str);
                try
                {
                    string server_url = Convert.ToString(json["data"]?["attributes"]?["server_url"]);
                    string server_id = Convert.ToString(json["data"]?["attributes"]?["server_id"]);
                    // Joins the host and port fields. For example, server_url "host" and server_id
                    // "9000" become "host:9000", which EnterGameAsync later passes to Connect.
                    // When both fields are missing, the result is ":".
                    targetServerUrl = server_url + ":" + server_id;
                    Debug.Log("final server_url = " + targetServerUrl);
                    PlayerPrefs.SetString(Game0.AddressableLevelName + "_server_url", targetServerUrl);

                    Nickname = Convert.ToString(json["data"]?["attributes"]?["username"]);
                    PlayerPrefs.SetString("Nickname", Nickname);

                    int china_ok = Convert.ToInt32(Convert.ToString(json["data"]?["attributes"]?["china_ok"]));
                    PlayerPrefs.SetInt("china_ok", china_ok);
                    // An unverified account is handed to JavaManager.FCM with its user id. A
                    // verified account outside cluster mode restarts 点击开始游戏按钮, which can now
                    // connect because targetServerUrl is set.
                    if (!IsChinaVerify)
                    {
                        JavaManager.Instance.FCM("", GameManager.UserId.ToString());
                    }
                    else
                    {
                        if (!Game0.启用集群)
                        {
                            点击开始游戏按钮();
                        }
                       
                    }
                }
                catch (Exception)
                {
                    小提示视图.ShowMessage("解析错误，请联系管理员");
                }
            });
        }
    }

    /// <summary>
    /// For game 130000, asks the API to create or fetch the logic player for the stored server id.
    /// It then connects to the server_url given in the top level of the response and stores
    /// player_id in GameManager.PlayerId.
    /// </summary>
    IEnumerator GetLogicPlayerInfo()
    {
        string token = UnityEngine.PlayerPrefs.GetString("Token");
        int serverId = UnityEngine.PlayerPrefs.GetInt("服务器ID");
        string requestUrl = JavaManager.ApiHost + "/api" + $"/logicplayer/create?gid={GameManager.Instance.GameId}&&lid={serverId}";

        Debug.Log("------GetLogicPlayerInfo------" + requestUrl);

        using (UnityWebRequest www = UnityWebRequest.Get(requestUrl))
        {
            www.SetRequestHeader("Authorization", "Bearer " + token);
            www.SetRequestHeader("Accept", "application/json");
            yield return www.SendWebRequest();
            NetworkFactory.PostRequest(www, "读取用户信息失败", str =>
            {
                Debug.Log("logic player info=" + str);
                JObject json = JObject.Parse(str);
                string gameServerUrl = Convert.ToString(json["server_url"]);
                GameManager.PlayerId = Convert.ToInt32(json["player_id"]);
                NetworkFactory.Instance.Connect(gameServerUrl);
            });
        }
        yield break;
    }

    /// <summary>
    /// Used when there is no GameManager. It follows the same steps as GetUserInfo for nickname and
    /// verification, but reads no server address, so targetServerUrl is left as it was.
    /// </summary>
    IEnumerator GetUserInfoOnly()
    {
        string token = PlayerPrefs.GetString("Token");

        string requestUrl = JavaManager.ApiHost + "/api" + "/userwechat";
        Debug.Log("------GetUserInfo------" + requestUrl);
        using (UnityWebRequest www = UnityWebRequest.Get(requestUrl))
        {
            www.SetRequestHeader("Authorization", "Bearer " + token);
            www.SetRequestHeader("Accept", "application/json");

            yield return www.SendWebRequest();

            NetworkFactory.PostRequest(www, "读取用户信息失败", str =>
            {
                JObject json = JObject.Parse(str);
                try
                {
                    Nickname = Convert.ToString(json["data"]?["attributes"]?["username"]);
                    PlayerPrefs.SetString("Nickname", Nickname);

                    int china_ok = Convert.ToInt32(Convert.ToString(json["data"]?["attributes"]?["china_ok"]));
                    PlayerPrefs.SetInt("china_ok", china_ok);
                    Debug.Log("IsChinaVerify=" + IsChinaVerify);
                    if (!IsChinaVerify)
                    {
                        JavaManager.Instance.FCM("", GameManager.UserId.ToString());
                    }
                    else
                    {
                        if (!Game0.启用集群)
                        {
                            点击开始游戏按钮();
                        }
                        
                    }
                }
                catch (Exception)
                {
                    小提示视图.ShowMessage("解析错误，请联系管理员");
                }
            });
        }
    }


    /// <summary>
    /// Posts the stored refresh token as data.attributes.refresh_token in a JSON body. On success
    /// it stores the new token pair, drops the current connection and asks the player to retry. On
    /// any HTTP or network error it tells the player to log out and log in again, and leaves the
    /// stored tokens unchanged.
    /// </summary>
    public IEnumerator RefreshToken()
    {
        string token = PlayerPrefs.GetString("RefreshToken");

        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("refresh_token", token);
        NetworkFactory.DiscuzRequestObject request = new NetworkFactory.DiscuzRequestObject();
        request.data = new NetworkFactory.DiscuzRequestObject.Data();
        request.data.attributes = data;
        // The body is encoded with Encoding.Default, the platform's default encoding, unlike
        // UpdateAccount, which uses UTF-8.
        byte[] bodyRaw = Encoding.Default.GetBytes(JsonConvert.SerializeObject(request));

        string requestURL = JavaManager.ApiHost + "/api" + "/refresh-token";


        using UnityWebRequest www = new UnityWebRequest(requestURL, "POST");
        www.uploadHandler = new UploadHandlerRaw(bodyRaw);
        www.downloadHandler = new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");
        yield return www.SendWebRequest();
        if (www.isHttpError || www.isNetworkError)
        {
            小提示视图.ShowMessage("用户身份信息过期，请退出登录后，重新登录。");
        }
        else
        {
            JObject json = JObject.Parse(www.downloadHandler.text);
            string accessToken = Convert.ToString(json["data"]?["attributes"]?["access_token"]);
            string refreshToken = Convert.ToString(json["data"]?["attributes"]?["refresh_token"]);

            PlayerPrefs.SetString("Token", accessToken);
            PlayerPrefs.SetString("RefreshToken", refreshToken);
            NetworkFactory.Instance.Disconnect();
            小提示视图.ShowMessage("请重试");
        }
    }

    public void Logout()
    {
        Debug.Log("invoke logout");
    }

    private void 点击检查更新按钮()
    {
    }

    /// <summary>
    /// DeleteAll clears every stored key: tokens, user id, server address, verification flag and
    /// privacy consent. As a result, 刷新登录信息 sees UserId 0 and shows "未登录".
    /// </summary>
    public void 点击退出登录按钮()
    {
        PlayerPrefs.DeleteAll();
        刷新登录信息();
        JavaManager.Instance.Logout();
        同意隐私政策 = false;
    }

    /// <summary>
    /// The confirm-box, prompt-box and bubble-message test buttons below only open the shared
    /// dialogs or add a message, and they have no effect on login state.
    /// </summary>
    private void 点击确认框测试按钮()
    {
        BaseViewModel<确认框视图>.Instance.OpenConfirm("标题", "内容", () =>
        {
            新版冒泡消息控制器.AddMessage("你点击了确定按钮");
        });
    }

    private void 点击提示框测试按钮()
    {
        BaseViewModel<提示框视图>.Instance.Show("title", "content");
    }

    private void 点击冒泡消息测试按钮()
    {
        新版冒泡消息控制器.AddMessage("经验值+100000");
    }

    private void 点击提示框按钮()
    {
    }

    #region 公告
    private bool _显示公告红点;

    public bool 显示公告红点
    {
        get { return this._显示公告红点; }
        set { this.SetProperty(ref this._显示公告红点, value, "显示公告红点"); }
    }


    #endregion

    #region 属性

    /// <summary>
    /// Bindable command properties. OnStart assigns each of them, and SetProperty raises a change
    /// notification so the bound buttons pick up the new command.
    /// </summary>
    private Peppermint.DataBinding.ICommand _打开公告按钮;
    public Peppermint.DataBinding.ICommand 打开公告按钮
    {
        get { return this._打开公告按钮; }
        set { this.SetProperty(ref this._打开公告按钮, value, "打开公告按钮"); }
    }

    private Peppermint.DataBinding.ICommand _检查红点按钮;
    public Peppermint.DataBinding.ICommand 检查红点按钮
    {
        get { return this._检查红点按钮; }
        set { this.SetProperty(ref this._检查红点按钮, value, "检查红点按钮"); }
    }

    private Peppermint.DataBinding.ICommand _开始游戏按钮;
    public Peppermint.DataBinding.ICommand 开始游戏按钮
    {
        get { return this._开始游戏按钮; }
        set { this.SetProperty(ref this._开始游戏按钮, value, "开始游戏按钮"); }
    }

    private Peppermint.DataBinding.ICommand _立即登录按钮;
    public Peppermint.DataBinding.ICommand 立即登录按钮
    {
        get { return this._立即登录按钮; }
        set { this.SetProperty(ref this._立即登录按钮, value, "立即登录按钮"); }
    }

    private Peppermint.DataBinding.ICommand _返回首页按钮;
    public Peppermint.DataBinding.ICommand 返回首页按钮
    {
        get { return this._返回首页按钮; }
        set { this.SetProperty(ref this._返回首页按钮, value, "返回首页按钮"); }
    }

    private Peppermint.DataBinding.ICommand _切换至手机号登录;
    public Peppermint.DataBinding.ICommand 切换至手机号登录
    {
        get { return this._切换至手机号登录; }
        set { this.SetProperty(ref this._切换至手机号登录, value, "切换至手机号登录"); }
    }

    private Peppermint.DataBinding.ICommand _切换至账号登录;
    public Peppermint.DataBinding.ICommand 切换至账号登录
    {
        get { return this._切换至账号登录; }
        set { this.SetProperty(ref this._切换至账号登录, value, "切换至账号登录"); }
    }

    private Peppermint.DataBinding.ICommand _账号登录按钮;
    public Peppermint.DataBinding.ICommand 账号登录按钮
    {
        get { return this._账号登录按钮; }
        set { this.SetProperty(ref this._账号登录按钮, value, "账号登录按钮"); }
    }

    private Peppermint.DataBinding.ICommand _切换服务器;
    public Peppermint.DataBinding.ICommand 切换服务器
    {
        get { return this._切换服务器; }
        set { this.SetProperty(ref this._切换服务器, value, "切换服务器"); }
    }

    private Peppermint.DataBinding.ICommand _检查更新按钮;
    public Peppermint.DataBinding.ICommand 检查更新按钮
    {
        get { return this._检查更新按钮; }
        set { this.SetProperty(ref this._检查更新按钮, value, "检查更新按钮"); }
    }

    private Peppermint.DataBinding.ICommand _退出登录按钮;
    public Peppermint.DataBinding.ICommand 退出登录按钮
    {
        get { return this._退出登录按钮; }
        set { this.SetProperty(ref this._退出登录按钮, value, "退出登录按钮"); }
    }

    private Peppermint.DataBinding.ICommand _提示框测试按钮;
    public Peppermint.DataBinding.ICommand 提示框测试按钮
    {
        get { return this._提示框测试按钮; }
        set { this.SetProperty(ref this._提示框测试按钮, value, "提示框测试按钮"); }
    }

    private Peppermint.DataBinding.ICommand _确认框测试按钮;
    public Peppermint.DataBinding.ICommand 确认框测试按钮
    {
        get { return this._确认框测试按钮; }
        set { this.SetProperty(ref this._确认框测试按钮, value, "确认框测试按钮"); }
    }

    private Peppermint.DataBinding.ICommand _冒泡消息测试按钮;
    public Peppermint.DataBinding.ICommand 冒泡消息测试按钮
    {
        get { return this._冒泡消息测试按钮; }
        set { this.SetProperty(ref this._冒泡消息测试按钮, value, "冒泡消息测试按钮"); }
    }

    private Peppermint.DataBinding.ICommand _发送验证码按钮;
    public Peppermint.DataBinding.ICommand 发送验证码按钮
    {
        get { return this._发送验证码按钮; }
        set { this.SetProperty(ref this._发送验证码按钮, value, "发送验证码按钮"); }
    }

    private Peppermint.DataBinding.ICommand _确认验证码按钮;
    public Peppermint.DataBinding.ICommand 确认验证码按钮
    {
        get { return this._确认验证码按钮; }
        set { this.SetProperty(ref this._确认验证码按钮, value, "确认验证码按钮"); }
    }

    private Peppermint.DataBinding.ICommand _打开修改密码界面按钮;
    public Peppermint.DataBinding.ICommand 打开修改密码界面按钮
    {
        get { return this._打开修改密码界面按钮; }
        set { this.SetProperty(ref this._打开修改密码界面按钮, value, "打开修改密码界面按钮"); }
    }

    private Peppermint.DataBinding.ICommand _确认修改密码按钮;
    public Peppermint.DataBinding.ICommand 确认修改密码按钮
    {
        get { return this._确认修改密码按钮; }
        set { this.SetProperty(ref this._确认修改密码按钮, value, "确认修改密码按钮"); }
    }

    private Peppermint.DataBinding.ICommand _选择服务器按钮;
    public Peppermint.DataBinding.ICommand 选择服务器按钮
    {
        get { return this._选择服务器按钮; }
        set { this.SetProperty(ref this._选择服务器按钮, value, "选择服务器按钮"); }
    }
    #endregion

    #region

    private int _userId;
    public int UserId
    {
        get { return this._userId; }

        set { this.SetProperty(ref this._userId, value, "UserId"); }
    }


    private string _version;
    /// <summary>
    /// Set in OnStart from the app version code, then extended by SyncVersion with the asset
    /// version once that asset has loaded.
    /// </summary>
    public string Version
    {
        get { return this._version; }
        set { this.SetProperty(ref this._version, value, "Version"); }
    }

    private string _nickname;
    public string Nickname
    {
        get { return this._nickname; }
        set { this.SetProperty(ref this._nickname, value, "Nickname"); }
    }

    private string _username;
    public string Username
    {
        get { return this._username; }
        set { this.SetProperty(ref this._username, value, "Username"); }
    }

    /// <summary>
    /// 账号 and 密码 are the fields read by password login. Username and the three Password fields
    /// belong only to the update form.
    /// </summary>
    private string _账号;
    public string 账号
    {
        get { return this._账号; }

        set { this.SetProperty(ref this._账号, value, "账号"); }
    }

    private string _密码;
    public string 密码
    {
        get { return this._密码; }

        set { this.SetProperty(ref this._密码, value, "密码"); }
    }

    private string _password;
    public string Password
    {
        get { return this._password; }

        set { this.SetProperty(ref this._password, value, "Password"); }
    }

    private string _password1;
    public string Password1
    {
        get { return this._password1; }

        set { this.SetProperty(ref this._password1, value, "Password1"); }
    }

    private string _password2;
    public string Password2
    {
        get { return this._password2; }

        set { this.SetProperty(ref this._password2, value, "Password2"); }
    }


    private bool _显示账号登录页面;

    public bool 显示账号登录页面
    {
        get { return this._显示账号登录页面; }

        set { this.SetProperty(ref this._显示账号登录页面, value, "显示账号登录页面"); }
    }

    private bool _显示单纯手机登录页面;

    public bool 显示单纯手机登录页面
    {
        get { return this._显示单纯手机登录页面; }

        set { this.SetProperty(ref this._显示单纯手机登录页面, value, "显示单纯手机登录页面"); }
    }

    private bool _通过手机号登录;
    public bool 通过手机号登录
    {
        get { return this._通过手机号登录; }
        set { this.SetProperty(ref this._通过手机号登录, value, "通过手机号登录"); }
    }

    private bool _isLogin;

    public bool IsLogin
    {
        get { return this._isLogin; }
        set { this.SetProperty(ref this._isLogin, value, "IsLogin"); }
    }

    private string _网络状态;

    public string 网络状态
    {
        get { return this._网络状态; }
        set { this.SetProperty(ref this._网络状态, value, "网络状态"); }
    }

    private string _手机号码;
    public string 手机号码
    {
        get { return this._手机号码; }
        set { this.SetProperty(ref this._手机号码, value, "手机号码"); }
    }

    private string _验证码;
    public string 验证码
    {
        get { return this._验证码; }
        set { this.SetProperty(ref this._验证码, value, "验证码"); }
    }

    private string _验证码按钮文字;

    public string 验证码按钮文字
    {
        get { return this._验证码按钮文字; }
        set { this.SetProperty(ref this._验证码按钮文字, value, "验证码按钮文字"); }
    }

    /// <summary>
    /// Privacy consent, stored in PlayerPrefs as 1 or 0 when set.
    /// </summary>
    private bool _同意隐私政策;
    public bool 同意隐私政策
    {
        get
        {
            return this._同意隐私政策;
        }
        set
        {
            // Writes before ShowAsync sets started are dropped without error: the value is neither
            // stored nor shown.
            if (!started)
                return;
            PlayerPrefs.SetInt("同意隐私政策", value ? 1 : 0);
            this.SetProperty(ref this._同意隐私政策, value, "同意隐私政策");
        }
    }

    /// <summary>
    /// Rebuilds the signed-in state from PlayerPrefs. A missing or non-positive UserId counts as
    /// signed out and replaces the nickname with "未登录"; otherwise the stored nickname is kept and
    /// IsLogin becomes true.
    /// </summary>
    public void 刷新登录信息()
    {
        IsLogin = false;
        UserId = PlayerPrefs.GetInt("UserId");
        Nickname = PlayerPrefs.GetString("Nickname");
        if (UserId <= 0)
        {
            IsLogin = false;
            Nickname = "未登录";
            return;
        }
        IsLogin = true;
    }

    public void 点击开始游戏按钮()
    {
        网络状态 = "";
        // Cluster mode skips the consent check; otherwise nothing continues until consent is
        // given.
        if (!同意隐私政策 && !Game0.启用集群)
        {
            小提示视图.ShowMessage("需要阅读并接受隐私政策");

            return;
        }

        StartCoroutine(EnterGameAsync());
    }
    /// <summary>
    /// Checks, in order, that a user is signed in, that the account is verified, and that a server
    /// address is known, and then connects. Each failed check starts the matching login or
    /// verification flow or shows a message, and then stops.
    /// </summary>
    IEnumerator EnterGameAsync()
    {
        if (GameManager.UserId == 0)
        {
            Debug.LogFormat("还未登录:" + JavaManager.ChannelType.ToLower());
            if (JavaManager.ChannelType.ToLower().Contains("taptap"))
            {
                Debug.LogFormat("还未登录111");
                JavaManager.Instance.ThirdLogin("TapTap");
            }
            else if (JavaManager.ChannelType.ToLower().Contains("kuaibao"))
            {
                JavaManager.Instance.ThirdLogin("KuaiBao");
            }
            else if (JavaManager.ChannelType.ToLower().Contains("youlong"))
            {
                JavaManager.Instance.ThirdLogin("YouLong");
            }
            else
            {
                显示账号登录页面 = true;
            }
            yield break;
        }
        Debug.LogFormat("用户已经登录:" + GameManager.UserId);

        // A channel type equal to "KuaiBao" skips the verification check. This test is an exact,
        // case-sensitive match, unlike the lower-cased substring checks above.
        if (!IsChinaVerify && JavaManager.ChannelType != "KuaiBao" )
        {
            JavaManager.Instance.FCM("", GameManager.UserId.ToString());
            yield break;
        }

        Debug.LogFormat("防沉迷验证通过");

        Debug.LogFormat("点击了开始游戏按钮");

        // Game 130000 gets its server from the logic-player request instead of targetServerUrl.
        if (GameManager.Instance.GameId == 130000)
        {
            yield return StartCoroutine(GetLogicPlayerInfo());
            yield break;
        }

        
        if (string.IsNullOrEmpty(targetServerUrl))
        {
            // Runs GetUserInfo as a nested coroutine, so the checks below see the server address
            // from its answer.
            yield return GetUserInfo();
            // A verified account outside the cluster has had the game started again by GetUserInfo's
            // answer, and that run connects.
            if (IsChinaVerify && !Game0.启用集群 && !string.IsNullOrEmpty(targetServerUrl)) yield break;
        }

        if (string.IsNullOrEmpty(targetServerUrl))
        {
            小提示视图.ShowMessage("请退出登录后重试");
            yield break;
        }
        网络状态 = "正在连接服务器";

        // In development mode the test server replaces the stored address, and a message shows
        // which address was used.
        if (!GameManager.Instance.开发模式)
        {
            NetworkFactory.Instance.Connect(targetServerUrl);
        }
        else
        {
            NetworkFactory.Instance.Connect(GameManager.Instance.TestServerUrl);
            小提示视图.ShowMessage("A进入开发者模式:" + GameManager.Instance.TestServerUrl);
        }
    }

    /// <summary>
    /// Only the two listed user ids can switch modes; for any other id the button does nothing.
    /// Each press flips development mode and shows a toast with the server address in use, with a
    /// fixed domain suffix removed.
    /// </summary>
    private void 点击切换服务器按钮()
    {
        List<int> 列表 = new List<int>();
        列表.Add(31);
        列表.Add(153255);
        if (!列表.Contains(GameManager.UserId))
        {
            return;
        }
        GameManager.Instance.开发模式 = !GameManager.Instance.开发模式;
        if (GameManager.Instance.开发模式)
        {
            JavaManager.Instance.ShowToast(GameManager.Instance.TestServerUrl.Replace(".dalravan.com", "") + "(开发模式)", 1);
        }
        else
        {
            JavaManager.Instance.ShowToast(targetServerUrl.Replace(".dalravan.com", "") + "(生产模式)", 1);
        }
    }

    /// <summary>
    /// For game 130000, shows the saved region name; if no server id is stored (0), it loads the
    /// default server instead. ShowAsync and the badge-detail request run for every game.
    /// </summary>
    public override void OnShowStart()
    {
        if (GameManager.Instance != null && GameManager.Instance.GameId == 130000)
        {
            所选大区 = "请选择服务器";
            if (PlayerPrefs.GetInt("服务器ID", 0) == 0)
            {
                星座_移民视图.加载默认服务器();
            }
            else
            {
                所选大区 = PlayerPrefs.GetString("服务器名", "请选择服务器");
            }
        }
        StartCoroutine(ShowAsync());
        JavaManager.Instance.GetBadgeDetails();
    }

    /// <summary>
    /// Waits until the end of the frame before reading stored state. Setting started before the
    /// consent value is loaded is what lets the 同意隐私政策 setter accept that value.
    /// </summary>
    private IEnumerator ShowAsync()
    {
        yield return new WaitForEndOfFrame();
        刷新登录信息();
        网络状态 = "";
        started = true;
        GameManager.GameStarted = false;
        同意隐私政策 = PlayerPrefs.GetInt("同意隐私政策", 0) == 1;
        string channelType = JavaManager.ChannelType.ToLower();

        Debug.Log("A2**************channelType***************===" + channelType);
    }

    /// <summary>
    /// Becomes true once ShowAsync has run. Until then, the 同意隐私政策 setter ignores writes, including
    /// those made by a login callback.
    /// </summary>
    bool started;

    #endregion

    static bool announcementLoaded;


    /// <summary>
    /// Name of the chosen region as shown on the screen. OnShowStart fills it from PlayerPrefs
    /// "服务器名", or uses the placeholder "请选择服务器" when none is stored.
    /// </summary>
    string _所选大区;

    public string 所选大区
    {
        get { return this._所选大区; }

        set { this.SetProperty(ref this._所选大区, value, "所选大区"); }
    }
}
