/*
 * Bindable view model for a four-tab bottom bar. Each tab command stores the chosen tab in 页面 and
 * sends a "加载节点" signal naming the page node, and a shop red-dot flag follows the 红点_启用 network
 * sub-event while the bar is enabled.
 */
using Doozy.Runtime.Signals;
using ExitGames.Client.Photon;
using Peppermint.DataBinding;
using UnityEngine.SceneManagement;
using Hope.Common.Code;
using UnityEngine;

//使用UTF-8 无BOM编码

public class 底部按钮组视图 : BaseViewModel<底部按钮组视图>
{

    private PageTab _页面;
    private ICommand _页面1按钮;
    private ICommand _页面2按钮;
    private ICommand _页面3按钮;
    private ICommand _页面4按钮;
    private bool _商店按钮红点;

    private void OnEnable()
    {
        // Registered on each enable and removed in OnDisable, so the pair stays balanced across
        // show and hide cycles.
        NetworkFactory.AddSubEventListener(SubEventCode.红点_启用, On红点_启用);
    }

    private void OnDisable()
    {
        //移除监听
        NetworkFactory.RemoveSubEventListener(SubEventCode.红点_启用, On红点_启用);
    }

    private void On红点_启用(EventData response)
    {
        // Parameter key 1 holds the flag; if it is missing, value is left at its default, false.
        GameUtils.TryReadDic(response.Parameters, 1, out bool value);
        商店按钮红点 = value;
    }

    protected override void OnStart()
    {
        页面1按钮 = new DelegateCommand(() => { 点击页面切换(PageTab.页面1); });
        页面2按钮 = new DelegateCommand(() => { 点击页面切换(PageTab.页面2); });
        页面3按钮 = new DelegateCommand(() => { 点击页面切换(PageTab.页面3); });
        页面4按钮 = new DelegateCommand(() => { 点击页面切换(PageTab.页面4); });
        // Setting the default tab directly sends no signal; only the commands go through 点击页面切换.
        页面 = PageTab.页面1;
    }

    private void 点击页面切换(PageTab t)
    {
        页面 = t;
        // Tabs map in order to the nodes 首页, 战斗, 人物界面 and 宫阙; a value outside the four only
        // updates 页面.
        if ( t == PageTab.页面1)
            Signal.Send("加载节点", "首页");
        else if (t == PageTab.页面2)
            Signal.Send("加载节点", "战斗");
        else if (t == PageTab.页面3)
            Signal.Send("加载节点", "人物界面");
        else if(t == PageTab.页面4)
            Signal.Send("加载节点", "宫阙");
    }

    /// <summary>
    /// Each setter goes through SetProperty with the property name, so bound UI is notified of the
    /// change.
    /// </summary>
    public PageTab 页面 { get => _页面; set => SetProperty(ref _页面, value, nameof(页面)); }
    public ICommand 页面1按钮 { get => _页面1按钮; set => SetProperty(ref _页面1按钮, value, nameof(页面1按钮)); }
    public ICommand 页面2按钮 { get => _页面2按钮; set => SetProperty(ref _页面2按钮, value, nameof(页面2按钮)); }
    public ICommand 页面3按钮 { get => _页面3按钮; set => SetProperty(ref _页面3按钮, value, nameof(页面3按钮)); }
    public ICommand 页面4按钮 { get => _页面4按钮; set => SetProperty(ref _页面4按钮, value, nameof(页面4按钮)); }
    public bool 商店按钮红点 { get => _商店按钮红点; set => SetProperty(ref _商店按钮红点, value, nameof(商店按钮红点)); }
}
