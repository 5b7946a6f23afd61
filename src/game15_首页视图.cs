/*
 * Home screen that lists a main world and other worlds, each with view and upgrade commands.
 * OnShowStart requests 无限氪金_首页初始化. The listener added in OnEnable and removed in OnDisable reads
 * the main world from the dictionary at key 1 and the other worlds from the list at key 2,
 * decoding each with keys 0 to 8. Upgrade clicks send 无限氪金_升级功能 with the world id. View clicks
 * raise the 世界详情 signal and send 无限氪金_功能列表 with the id, and the detail view handles that reply.
 */
using ExitGames.Client.Photon;
using Peppermint.DataBinding;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Doozy.Runtime.Common.Extensions;
using Doozy.Runtime.Signals;
using Doozy.Runtime.UIManager.Containers;
using Hope.Common.Code;
using UnityEngine;

public class game15_首页视图 : BaseViewModel<game15_首页视图>
{
    /// <summary>
    /// The same object is refilled on each reply rather than replaced, so UI bound to it keeps its
    /// reference.
    /// </summary>
    public 世界类型视图 主世界 { get; set; } = new 世界类型视图();

    public ObservableList<世界类型视图> 世界类型列表 { get; } = new ObservableList<世界类型视图>();
    public UIView HomeView;

    void OnEnable()
    {
        NetworkFactory.AddSubEventListener(SubEventCode.无限氪金_首页初始化, On无限氪金_首页初始化);
    }

    void On无限氪金_首页初始化(EventData response)
    {
        response.Parameters.TryReadDic(1, out Dictionary<byte, object> mainData);
        mainData.TryReadDic(0, out byte 主世界Id);
        mainData.TryReadDic(1, out string 主世界名字);
        mainData.TryReadDic(2, out string 主世界品质);
        mainData.TryReadDic(3, out int 主世界等级);
        mainData.TryReadDic(4, out string 主世界升级所需);
        mainData.TryReadDic(5, out int 主世界伤害);
        mainData.TryReadDic(6, out int 主世界防御);
        mainData.TryReadDic(7, out int 主世界气血);
        mainData.TryReadDic(8, out int 主世界速度);
        主世界.世界Id = 主世界Id;
        主世界.世界名字 = 主世界名字;
        主世界.世界品质 = 主世界品质;
        主世界.世界等级 = 主世界等级;
        主世界.升级所需 = 主世界升级所需;
        主世界.伤害 = 主世界伤害;
        主世界.防御 = 主世界防御;
        主世界.气血 = 主世界气血;
        主世界.速度 = 主世界速度;
        // The lambdas read the 主世界 property when clicked, so they act on whatever object it holds
        // at that moment.
        主世界.升级按钮 = new DelegateCommand(() => { 点击升级主世界按钮(主世界); });
        主世界.查看按钮 = new DelegateCommand(() => { 点击查看按钮(主世界); });

        // Unlike 主世界, list rows are rebuilt from scratch: the list is cleared and every entry gets
        // a new 世界类型视图.
        response.Parameters.TryReadDic(2, out IList 世界类型数据);
        this.世界类型列表.Clear();
        foreach (Dictionary<byte, object> dic in 世界类型数据)
        {
            Debug.Log("changdu" + 世界类型数据.Count);
            dic.TryReadDic(0, out byte 世界Id);
            dic.TryReadDic(1, out string 世界名字);
            dic.TryReadDic(2, out string 世界品质);
            dic.TryReadDic(3, out int 世界等级);
            dic.TryReadDic(4, out string 升级所需);
            dic.TryReadDic(5, out int 伤害);
            dic.TryReadDic(6, out int 防御);
            dic.TryReadDic(7, out int 气血);
            dic.TryReadDic(8, out int 速度);
            var vm = new 世界类型视图();
            vm.世界Id = 世界Id;
            vm.世界名字 = 世界名字;
            vm.世界品质 = 世界品质;
            vm.世界等级 = 世界等级;
            vm.升级所需 = 升级所需;
            vm.伤害 = 伤害;
            vm.防御 = 防御;
            vm.气血 = 气血;
            vm.速度 = 速度;
            this.世界类型列表.Add(vm);

            // vm is declared inside the loop, so each lambda captures its own row; with three
            // rows, clicking the second sends the second row's 世界Id.
            vm.查看按钮 = new DelegateCommand(() => { 点击查看按钮(vm); });
            vm.升级按钮 = new DelegateCommand(() => { 点击升级按钮(vm); });
        }
    }

    void 点击升级按钮(世界类型视图 vm)
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.无限氪金_升级功能, vm.世界Id);
    }

    void 点击升级主世界按钮(世界类型视图 主世界)
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.无限氪金_升级功能, 主世界.世界Id);
        Debug.Log("点击升级按钮");
    }

    /// <summary>
    /// Sends the signal that opens the detail view, then requests that world's function list; the
    /// detail view's listener fills itself from the reply.
    /// </summary>
    void 点击查看按钮(世界类型视图 vm)
    {
        Signal.Send("功能", "世界详情", "");
        NetworkFactory.SendOperationEvent(OperationEventCode.无限氪金_功能列表, vm.世界Id);
    }


    void OnDisable()
    {
        NetworkFactory.RemoveSubEventListener(SubEventCode.无限氪金_首页初始化, On无限氪金_首页初始化);
    }

    protected override void OnStart()
    {
        // FirstOrDefault returns null when no view has category 主页面 and name 首页, and that case is
        // logged below.
        HomeView = UIView.database.FirstOrDefault(p =>
            p.Id.Category == "主页面" && p.Id.Name == "首页");

        if (HomeView == null)
        {
            Debug.LogErrorFormat("HomeView页面丢失");
        }
    }

    public override void OnShowStart()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.无限氪金_首页初始化);
    }

    /// <summary>
    /// Shared shape for the main world and each listed world: nine data fields plus two commands
    /// that the handler sets.
    /// </summary>
    public class 世界类型视图 : BindableObject
    {
        public byte 世界Id { get => _世界Id; set => SetProperty(ref _世界Id, value); }

        public ICommand 查看按钮 { get => _查看按钮; set => SetProperty(ref _查看按钮, value); }

        public ICommand 升级按钮 { get => _升级按钮; set => SetProperty(ref _升级按钮, value); }

        public string 世界名字 { get => _世界名字; set => SetProperty(ref _世界名字, value); }

        public string 世界品质 { get => _世界品质; set => SetProperty(ref _世界品质, value); }

        public int 世界等级 { get => _世界等级; set => SetProperty(ref _世界等级, value); }

        public string 升级所需 { get => _升级所需; set => SetProperty(ref _升级所需, value); }

        public int 伤害 { get => _伤害; set => SetProperty(ref _伤害, value); }

        public int 防御 { get => _防御; set => SetProperty(ref _防御, value); }

        public int 气血 { get => _气血; set => SetProperty(ref _气血, value); }

        public int 速度 { get => _速度; set => SetProperty(ref _速度, value); }

        byte _世界Id;
        ICommand _查看按钮;
        ICommand _升级按钮;
        string _世界名字;
        string _世界品质;
        int _世界等级;
        string _升级所需;
        int _伤害;
        int _防御;
        int _气血;
        int _速度;
    }
}
