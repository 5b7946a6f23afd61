/*
 * Drives a server-selection screen from the web API. Each show fetches the category list into
 * 服务器分组列表, giving every row a command that selects its category, then selects "已有角色" by default.
 * Selecting a category marks the matching row and restarts the coroutine that fills 选择分区列表 with
 * that category's servers. Picking a server saves its id and name to PlayerPrefs and opens the
 * game login node. The static 加载默认服务器 fetches the default server into the same keys and into the
 * login view's 所选大区.
 */
using Doozy.Runtime.Signals;
using Hope.Common.Code;
using Newtonsoft.Json.Linq;
using Peppermint.DataBinding;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

//使用UTF-8 无BOM编码

public class 星座_移民视图 : BaseViewModel<星座_移民视图>
{
    /// <summary>
    /// 选择分区视图
    /// </summary>
    public class 选择分区视图 : BindableObject
    {
        /// <summary>
        /// One server row; its optional fields are filled only when the matching JSON keys appear
        /// in 加载服务器列表Async.
        /// </summary>
        private int _分区Id;
        private string _分区名字;
        private bool _是否新区;
        private bool _是否显示开区时间;
        private bool _是否显示角色信息;
        private int _等级;
        private string _角色名字;
        private string _开区时间;
        private ICommand _选择分区按钮;

        public int 分区Id { get => _分区Id; set => SetProperty(ref _分区Id, value, nameof(分区Id)); }
        public string 分区名字 { get => _分区名字; set => SetProperty(ref _分区名字, value, nameof(分区名字)); }
        public bool 是否新区 { get => _是否新区; set => SetProperty(ref _是否新区, value, nameof(是否新区)); }
        public bool 是否显示开区时间 { get => _是否显示开区时间; set => SetProperty(ref _是否显示开区时间, value, nameof(是否显示开区时间)); }
        public int 等级 { get => _等级; set => SetProperty(ref _等级, value, nameof(等级)); }
        public string 角色名字 { get => _角色名字; set => SetProperty(ref _角色名字, value, nameof(角色名字)); }
        public string 开区时间 { get => _开区时间; set => SetProperty(ref _开区时间, value, nameof(开区时间)); }
        public ICommand 选择分区按钮 { get => _选择分区按钮; set => SetProperty(ref _选择分区按钮, value, nameof(选择分区按钮)); }
        public bool 是否显示角色信息 { get => _是否显示角色信息; set => SetProperty(ref _是否显示角色信息, value, nameof(是否显示角色信息)); }
    }

    /// <summary>
    /// 服务器分组视图
    /// </summary>
    public class 服务器分组视图 : BindableObject
    {
        /// <summary>
        /// One category row; 已选中 is set only by 点击服务器分类按钮, by name match.
        /// </summary>
        private int _分组Id;
        private string _分组名字;
        private bool _已选中;
        private ICommand _选择分组按钮;

        public int 分组Id { get => _分组Id; set => SetProperty(ref _分组Id, value, nameof(分组Id)); }
        public string 分组名字 { get => _分组名字; set => SetProperty(ref _分组名字, value, nameof(分组名字)); }
        public bool 已选中 { get => _已选中; set => SetProperty(ref _已选中, value, nameof(已选中)); }
        public ICommand 选择分组按钮 { get => _选择分组按钮; set => SetProperty(ref _选择分组按钮, value, nameof(选择分组按钮)); }
    }

    /// <summary>
    /// Both lists are bound collections, cleared at the start of each load and refilled in the
    /// response callback.
    /// </summary>
    public ObservableList<选择分区视图> 选择分区列表 { get; } = new ObservableList<选择分区视图>();
    public ObservableList<服务器分组视图> 服务器分组列表 { get; } = new ObservableList<服务器分组视图>();

    //选择大分类
    void 点击选择分区按钮(选择分区视图 vm)
    {
        Debug.Log($"你最终选择了服务器:{vm.分区Id},{vm.分区名字}");
        // These keys are also written by 加载默认服务器Async, so whichever runs last decides the stored
        // server.
        PlayerPrefs.SetInt("服务器ID", vm.分区Id);
        PlayerPrefs.SetString("服务器名", vm.分区名字);

        GraphNodeLoader.OpenNode("洪荒", "游戏登陆");
    }

    protected override void OnStart()
    {

    }

    //选择大分类
    void 点击服务器分类按钮(string 分类名)
    {
        // Selection is by name, not id; if no row matches, every row ends deselected, but the
        // server list still loads for that name.
        foreach (服务器分组视图 t in 服务器分组列表)
        {
            if (t.分组名字 == 分类名)
                t.已选中 = true;
            else
                t.已选中 = false;
        }

        Debug.LogFormat($"你点击了分类：{分类名}");
        // Each click stops the load still running, so two fast clicks leave only the last
        // category's rows.
        if (_加载服务器列表 != null) StopCoroutine(_加载服务器列表);
        _加载服务器列表 = StartCoroutine(加载服务器列表Async(分类名));
    }
    /// <summary>
    /// Handle of the running server-list load, kept so the next category click can stop it.
    /// </summary>
    private Coroutine _加载服务器列表;

    private int _选中分组Id;
    public int 选中分组Id { get => _选中分组Id; set => SetProperty(ref _选中分组Id, value, nameof(选中分组Id)); }

    /// <summary>
    /// Runs on every show, so the category list is rebuilt each time the view opens.
    /// </summary>
    public override void OnShowStart()
    {
        StartCoroutine(加载服务器分区Async());
    }

    /// <summary>
    /// 加载服务器分区
    /// 先加载分区，再加载大分类下面的小项目
    /// </summary>
    /// <returns></returns>
    IEnumerator 加载服务器分区Async()
    {
        if (GameManager.UserId <= 0) yield break; // 用户未登录则不必加载

        服务器分组列表.Clear();

        string token = PlayerPrefs.GetString("Token");
        // E.g. GameId 3 gives ApiHost + "/api/logicserver/category?gid=3"; the saved token is sent
        // as a Bearer header.
        string url = JavaManager.ApiHost + "/api" + string.Format("/logicserver/category?gid={0}", GameManager.Instance.GameId);
        Debug.Log("------加载服务器分区Async------" + url);
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            request.SetRequestHeader("Authorization", "Bearer " + token);
            request.SetRequestHeader("Accept", "application/json");
            yield return request.SendWebRequest();

            // The callback receives the response body, read as a JSON array whose items become
            // category names.
            NetworkFactory.PostRequest(request, "读取用户信息失败", (str) =>
               {

                   foreach (var item in JArray.Parse(str))
                   {
                       var vm = new 服务器分组视图();

                       // For a string item, ToString yields the bare text, so ["已有角色","S1"] gives
                       // two rows named 已有角色 and S1; each command captures its own item.
                       vm.分组名字 = item.ToString();

                       vm.选择分组按钮 = new DelegateCommand(() =>
                       {
                           点击服务器分类按钮(item.ToString());
                       });

                       服务器分组列表.Add(vm);

                   }
                   // Runs after all rows are added, so the default category can be marked selected
                   // and its servers loaded.
                   点击服务器分类按钮("已有角色");
               });

        }
    }

    /// <summary>
    /// 加载服务器列表
    /// </summary>
    /// <returns></returns>
    IEnumerator 加载服务器列表Async(string 分类名)
    {
        if (GameManager.UserId <= 0) yield break; // 用户未登录则不必加载

        选择分区列表.Clear();

        string token = PlayerPrefs.GetString("Token");
        // The category name goes in the name query parameter, e.g. gid=3&name=S1.
        string url = JavaManager.ApiHost + "/api" + string.Format("/logicserver/servers?gid={0}&name={1}", GameManager.Instance.GameId, 分类名);
        Debug.Log("------加载服务器分区Async------" + url);
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            request.SetRequestHeader("Authorization", "Bearer " + token);
            request.SetRequestHeader("Accept", "application/json");
            yield return request.SendWebRequest();

            NetworkFactory.PostRequest(request, "读取用户信息失败", (str) =>
            {
                // Each array item must be an object with id and name; the other keys are optional.
                foreach (var item in JArray.Parse(str))
                {
                    JObject jObject = JObject.Parse(item.ToString());
                    var vm = new 选择分区视图();
                    vm.分区Id = System.Convert.ToInt32(jObject["id"]);
                    vm.分区名字 = System.Convert.ToString(jObject["name"]);
                    // The key's presence alone sets 是否新区, whatever its value.
                    if (jObject.ContainsKey("is_new"))
                        vm.是否新区 = true;
                    if (jObject.TryGetValue("open_at", out var openTimeToken))
                    {
                        vm.是否显示开区时间 = true;
                        vm.开区时间 = System.Convert.ToString(openTimeToken);
                    }
                    if (jObject.TryGetValue("level", out var levelToken))
                        vm.等级 = System.Convert.ToInt32(levelToken);
                    // A JSON null pname casts to null and hides role info; a missing pname leaves
                    // 是否显示角色信息 at false.
                    if (jObject.TryGetValue("pname", out var pnameToken))
                    {
                        vm.角色名字 = (string)pnameToken;
                        if (vm.角色名字 == null)
                            vm.是否显示角色信息 = false;
                        else
                            vm.是否显示角色信息 = true;
                    }
                    // vm is declared inside the loop, so each command selects its own row.
                    vm.选择分区按钮 = new DelegateCommand(() =>
                    {
                        点击选择分区按钮(vm);
                    });

                    选择分区列表.Add(vm);
                }
            });

        }
    }

    /// <summary>
    /// 加载默认服务器
    /// </summary>
    /// <returns></returns>
    IEnumerator 加载默认服务器Async()
    {
        if (GameManager.UserId <= 0) yield break; // 用户未登录则不必加载

        // Also empties the server list, though this response only updates PlayerPrefs and the
        // login view.
        选择分区列表.Clear();

        string token = PlayerPrefs.GetString("Token");
        string url = JavaManager.ApiHost + "/api" + string.Format("/logicserver/defaultserver?gid={0}", GameManager.Instance.GameId);
        Debug.Log("------加载默认服务器Async------" + url);
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            request.SetRequestHeader("Authorization", "Bearer " + token);
            request.SetRequestHeader("Accept", "application/json");
            yield return request.SendWebRequest();

            NetworkFactory.PostRequest(request, "读取用户信息失败", (str) =>
            {
                Debug.Log("加载默认服务器Async str=" + str);
                // Expects a single object with id and name, not an array.
                var jObject = JObject.Parse(str);
                PlayerPrefs.SetInt("服务器ID", System.Convert.ToInt32(jObject["id"]));
                PlayerPrefs.SetString("服务器名", System.Convert.ToString(jObject["name"]));
                BaseViewModel<游戏登录视图>.Instance.所选大区 = System.Convert.ToString(jObject["name"]);
                Debug.LogFormat("游戏登录视图.Instance.所选大区=" + 游戏登录视图.Instance.所选大区);
            });

        }
    }

    public static void 加载默认服务器()
    {
        // Runs the coroutine on this view's singleton instance, so that instance must exist for
        // the static call to work.
        BaseViewModel<星座_移民视图>.Instance.StartCoroutine(Instance.加载默认服务器Async());
    }
}
