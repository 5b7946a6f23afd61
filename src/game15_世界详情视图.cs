/*
 * Shows one world's stats and its list of functions, filled from a server reply. OnShowStart sends
 * the 无限氪金_功能列表 request. The listener registered in OnEnable and removed in OnDisable copies keys
 * 0 to 8 of the reply into the bound properties, then rebuilds 世界功能列表 from the list under key 11.
 * The home view sends the same request with a world id when its 查看 button is clicked, so replies
 * to either request reach this view while it is enabled.
 */
using ExitGames.Client.Photon;
using Peppermint.DataBinding;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Doozy.Runtime.Signals;
using Doozy.Runtime.UIManager.Containers;
using Hope.Common.Code;
using UnityEngine;

public class game15_世界详情视图 : BaseViewModel<game15_世界详情视图>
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


    /// <summary>
    /// Getter-only, so bindings always see the same list instance and only its contents change
    /// through Clear and Add.
    /// </summary>
    public ObservableList<世界功能视图> 世界功能列表 { get; } = new ObservableList<世界功能视图>();

    void OnEnable()
    {
        NetworkFactory.AddSubEventListener(SubEventCode.无限氪金_世界功能列表, On无限氪金_世界功能列表);
    }

    /// <summary>
    /// Keys 0 to 8 here match the keys the home view reads for each world, so both screens decode
    /// the same world layout.
    /// </summary>
    void On无限氪金_世界功能列表(EventData response)
    {
        response.Parameters.TryReadDic(0, out byte 世界Id);
        response.Parameters.TryReadDic(1, out string 世界名字);
        response.Parameters.TryReadDic(2, out string 世界品质);
        response.Parameters.TryReadDic(3, out int 世界等级);
        response.Parameters.TryReadDic(4, out string 升级所需);
        response.Parameters.TryReadDic(5, out int 伤害);
        response.Parameters.TryReadDic(6, out int 防御);
        response.Parameters.TryReadDic(7, out int 气血);
        response.Parameters.TryReadDic(8, out int 速度);
        this.世界Id = 世界Id;
        this.世界名字 = 世界名字;
        this.世界品质 = 世界品质;
        this.世界等级 = 世界等级;
        this.升级所需 = 升级所需;
        this.伤害 = 伤害;
        this.防御 = 防御;
        this.气血 = 气血;
        this.速度 = 速度;


        response.Parameters.TryReadDic(11, out IList 世界功能数据);
        // Clearing first makes a repeated reply replace the rows instead of appending duplicates.
        this.世界功能列表.Clear();
        // foreach casts each element to Dictionary<byte, object>, so an element of another type
        // throws InvalidCastException and stops the rebuild partway.
        foreach (Dictionary<byte, object> dic in 世界功能数据)
        {
            dic.TryReadDic(9, out byte 功能Id);
            dic.TryReadDic(10, out string 功能名字);
            var vm = new 世界功能视图();
            vm.功能Id = 功能Id;
            vm.功能名字 = 功能名字;
            this.世界功能列表.Add(vm);

            // Every row's command calls the same parameterless 点击按钮, so the handler is not told
            // which function was clicked.
            vm.按钮 = new DelegateCommand(() => { 点击按钮(); });
        }
    }

    void 点击按钮()
    {

    }


    void OnDisable()
    {
        NetworkFactory.RemoveSubEventListener(SubEventCode.无限氪金_世界功能列表, On无限氪金_世界功能列表);
    }

    protected override void OnStart()
    {
    }

    public override void OnShowStart()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.无限氪金_功能列表);
    }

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
    public class 世界功能视图 : BindableObject
    {
        public byte 功能Id { get => _功能Id; set => SetProperty(ref _功能Id, value); }

        public string 功能名字 { get => _功能名字; set => SetProperty(ref _功能名字, value); }

        public ICommand 按钮 { get => _按钮; set => SetProperty(ref _按钮, value); }

        byte _功能Id;
        string _功能名字;
        ICommand _按钮;
    }
}
