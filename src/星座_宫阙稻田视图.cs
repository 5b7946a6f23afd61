/*
 * Drives a bindable paddy-field screen with two lists: the plots, and the seeds that can be
 * planted. OnShowStart hides the seed list and sends 稻田_初始化, and the init event rebuilds 种地列表 from
 * the reply. Pressing a plot's plant command stores that plot's id, shows the seed list and
 * requests seeds; the reply rebuilds 种子列表. Picking a seed then sends 稻田_种植 with the stored plot id
 * and the seed's MetaId. Once the flow named 洪荒 is active on this screen's node, LateUpdate counts
 * down each growing plot and requests init again when one finishes.
 */
using ExitGames.Client.Photon;
using Hope.Common.Code;
using MongoDB.Bson;
using Peppermint.DataBinding;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Doozy.Runtime.Nody;
using UnityEngine;

public class 星座_宫阙稻田视图:BaseViewModel<星座_宫阙稻田视图>
{
    /// <summary>
    /// The byte values match the state read from key 2 of each plot entry; only 生产中 plots are
    /// counted down.
    /// </summary>
    public enum 生产状态:byte
    {
        未生产=0,
        生产中=1,
        待领取=2,
    }
    public ObservableList<种地视图> 种地列表{get;}=new ObservableList<种地视图>();
    public class 种地视图:BindableObject
    {
        /// <summary>
        /// Sent with the harvest request, and stored as the selected plot when planting.
        /// </summary>
        public ObjectId Id;
        private 生产状态 _是否在种;
        public 生产状态 是否在种
        {
            get { return _是否在种; }
            set { this.SetProperty(ref _是否在种, value);}
        }
        private string _图片;
        public string 图片
        {
            get { return _图片; }
            set { this.SetProperty(ref _图片, value);}
        }
        private string _名字;
        public string 名字
        {
            get { return _名字; }
            set { this.SetProperty(ref _名字, value);}
        }
        private string _剩余时间;
        public string 剩余时间
        {
            get { return _剩余时间; }
            set { this.SetProperty(ref _剩余时间, value);}
        }
        /// <summary>
        /// Seconds left, decremented each frame while the plot is growing; it is not bound, and
        /// 剩余时间 carries the displayed text.
        /// </summary>
        public float RemainSecond;
        private ICommand _种植按钮;
        public ICommand 种植按钮
        {
            get { return _种植按钮; }
            set { this.SetProperty(ref _种植按钮, value);}
        }
        private ICommand _收取按钮;
        public ICommand 收取按钮
        {
            get { return _收取按钮; }
            set { this.SetProperty(ref _收取按钮, value);}
        }
    }
    public ObservableList<种子视图> 种子列表{get;}=new ObservableList<种子视图>();
    public class 种子视图:BindableObject
    {
        /// <summary>
        /// Sent with 稻田_种植 to name the chosen seed.
        /// </summary>
        public int MetaId;
        private string _图片;
        public string 图片
        {
            get { return _图片; }
            set { this.SetProperty(ref _图片, value);}
        }
        private string _名字;
        public string 名字
        {
            get { return _名字; }
            set { this.SetProperty(ref _名字, value);}
        }
        private string _成熟时间;
        public string 成熟时间
        {
            get { return _成熟时间; }
            set { this.SetProperty(ref _成熟时间, value);}
        }
        private string _收获数量;
        public string 收获数量
        {
            get { return _收获数量; }
            set { this.SetProperty(ref _收获数量, value);}
        }
        private string _消耗数量;
        public string 消耗数量
        {
            get { return _消耗数量; }
            set { this.SetProperty(ref _消耗数量, value);}
        }
        private ICommand _按钮;
        public ICommand 按钮
        {
            get { return _按钮; }
            set { this.SetProperty(ref _按钮, value);}
        }
        private string _等级限制;
        public string 等级限制
        {
            get { return _等级限制; }
            set { this.SetProperty(ref _等级限制, value);}
        }

    }
    bool _是否显示种子列表;
    string nodeName="宫阙稻田";
    public bool 是否显示种子列表
    {
        get { return _是否显示种子列表; }
        set { this.SetProperty(ref _是否显示种子列表, value);}
    }
    ICommand _关闭种子列表按钮;
    public ICommand 关闭种子列表按钮
    {
        get { return _关闭种子列表按钮; }
        set { this.SetProperty(ref _关闭种子列表按钮, value);}
    }
    ICommand _一键收取按钮;
    public ICommand 一键收取按钮
    {
        get { return _一键收取按钮; }
        set { this.SetProperty(ref _一键收取按钮, value);}
    }
    ICommand _扩展地块按钮;
    public ICommand 扩展地块按钮
    {
        get { return _扩展地块按钮; }
        set { this.SetProperty(ref _扩展地块按钮, value);}
    }
    FlowController flow;
    bool isFlowReady;
    /// <summary>
    /// Set by the plant command and read when a seed is clicked, so a seed click always goes to
    /// whichever plot was pressed last.
    /// </summary>
    ObjectId 选中的地块ID;
    void OnEnable()
    {
        NetworkFactory.AddSubEventListener(SubEventCode.星座_稻田_初始化,On星座_稻田_初始化);
        NetworkFactory.AddSubEventListener(SubEventCode.星座_稻田_种子列表,On星座_稻田_种子列表);
    }
    private void On星座_稻田_种子列表(EventData response)
    {
        // The foreach casts each entry to Dictionary<byte, object>, so an element of any other
        // type throws.
        GameUtils.TryReadDic(response.Parameters,1,out IList 列表);
        种子列表.Clear();
        foreach(Dictionary<byte, object> item in 列表)
        {
            GameUtils.TryReadDic(item,1,out int metaId);
            GameUtils.TryReadDic(item,2,out string 名字);
            GameUtils.TryReadDic(item,3,out string 图片);
            GameUtils.TryReadDic(item,4,out int 消耗数量);
            GameUtils.TryReadDic(item,5,out int 成熟秒数);
            GameUtils.TryReadDic(item,6,out int 最少收获);
            GameUtils.TryReadDic(item,7,out int 最多收获);
            GameUtils.TryReadDic(item,8,out int 境界);
            // A new vm is made on each iteration, so each seed's command captures its own row.
            种子视图 vm=new 种子视图();
            vm.MetaId=metaId;
            vm.名字=名字;
            vm.图片=图片;
            // The hours count on past a day, so 90000 seconds show as 25:00:00.
            vm.成熟时间=string.Format("{0:00}:{1:00}:{2:00}",成熟秒数/3600,成熟秒数/60%60,成熟秒数%60);
            // Shown as a range, for example 3~5.
            vm.收获数量=string.Format("{0}~{1}",最少收获,最多收获);
            vm.消耗数量=消耗数量.ToString();
            // The number is cast to 境界类型 and shown as that member's name; a number with no defined
            // member prints as digits.
            vm.等级限制=((境界类型)境界).ToString();
            vm.按钮=new DelegateCommand(()=>{
                点击种子(vm);
            });
            种子列表.Add(vm);
        }
    }
    void 点击种子(种子视图 vm)
    {
        是否显示种子列表=false;
        NetworkFactory.SendOperationEvent(OperationEventCode.稻田_种植,选中的地块ID,vm.MetaId);
    }


    /// <summary>
    /// The list is cleared first, so a reply without key 1 leaves the plot list empty.
    /// </summary>
    private void On星座_稻田_初始化(EventData response)
    {
        种地列表.Clear();
        if(GameUtils.TryReadDic(response.Parameters,1,out IList 稻田列表))
        {
            foreach(Dictionary<byte, object> item in 稻田列表)
            {
                GameUtils.TryReadDic(item,1,out ObjectId id);
                GameUtils.TryReadDic(item,2,out 生产状态 状态);
                GameUtils.TryReadDic(item,3,out string 来源);
                GameUtils.TryReadDic(item,4,out string 图片);
                GameUtils.TryReadDic(item,5,out float 离结束的秒数);
                种地视图 vm=new 种地视图();
                vm.Id=id;
                vm.是否在种=状态;
                vm.图片=图片;
                vm.名字=来源;
                vm.RemainSecond=离结束的秒数;
                // Hours come from the whole seconds and minutes:seconds from the TimeSpan, so
                // 3725.3 rounds up to 3726 and shows 01:02:06.
                vm.剩余时间=string.Format(@"{0:00}:{1:mm\:ss}",(int)Math.Ceiling(vm.RemainSecond)/3600,TimeSpan.FromSeconds(Math.Ceiling(vm.RemainSecond)));
                vm.种植按钮=new DelegateCommand(()=>{
                    点击种植按钮(vm);
                });
                vm.收取按钮=new DelegateCommand(()=>{
                    点击收取按钮(vm);
                });
                种地列表.Add(vm);
            }
        }
    }
    protected override void OnStart()
    {
        宫阙稻田升级按钮=new DelegateCommand(点击宫阙稻田升级按钮);
        关闭种子列表按钮=new DelegateCommand(点击关闭种子列表按钮);
        一键收取按钮=new DelegateCommand(点击一键收取按钮);
        扩展地块按钮=new DelegateCommand(点击扩展地块按钮);
    }
    private void 点击扩展地块按钮()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.稻田_扩充地块);
    }
    protected override void Awake()
    {
        base.Awake();
        flow=FlowControllerManager.Instance.ControllerList.FirstOrDefault(p=>p.name=="洪荒");
    }
    void LateUpdate() {
        // These checks cover the next condition, which dereferences flow.flow.activeNode without
        // checking once isFlowReady is true.
        if(!isFlowReady&&flow!=null&&flow.flow!=null&&flow.flow.activeNode!=null)
        {
            isFlowReady=true;
        }
        if(isFlowReady&&flow.flow.activeNode.nodeName==nodeName)
        {
            foreach(var item in 种地列表)
            {
                if(item.是否在种==生产状态.生产中)
                {
                    if(item.RemainSecond>0)
                    {
                        item.RemainSecond-=Time.deltaTime;
                        item.剩余时间=string.Format(@"{0:00}:{1:mm\:ss}",(int)Math.Ceiling(item.RemainSecond)/3600,TimeSpan.FromSeconds(Math.Ceiling(item.RemainSecond)));
                    }
                    else
                    {
                        //停止计时
                        item.RemainSecond=9999999;
                        // Switching to 待领取 takes the plot out of the countdown branch on later
                        // frames, and the init request then asks for the plot list again.
                        item.是否在种=生产状态.待领取;
                        NetworkFactory.SendOperationEvent(OperationEventCode.稻田_初始化);
                    }
                }
            }

        }
    }
    private void 点击一键收取按钮()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.稻田_一键收取);
    }

    private void 点击关闭种子列表按钮()
    {
        是否显示种子列表=false;
    }

    private void 点击宫阙稻田升级按钮()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.稻田_升级阵);
    }

    /// <summary>
    /// Must run before 点击种子, because it records which plot the later seed choice applies to.
    /// </summary>
    private void 点击种植按钮(种地视图 vm)
    {
        选中的地块ID=vm.Id;
        是否显示种子列表=true;
        NetworkFactory.SendOperationEvent(OperationEventCode.稻田_种子列表);
    }

    private void 点击收取按钮(种地视图 vm)
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.稻田_收取,vm.Id);
    }

    void Update() {

    }

    void OnDisable()
    {
        NetworkFactory.RemoveSubEventListener(SubEventCode.星座_稻田_初始化,On星座_稻田_初始化);
        NetworkFactory.RemoveSubEventListener(SubEventCode.星座_稻田_种子列表,On星座_稻田_种子列表);
    }
    public override void OnShowStart()
    {
        // Hidden on each show, so a seed list left open on an earlier visit does not reappear.
        是否显示种子列表=false;
        NetworkFactory.SendOperationEvent(OperationEventCode.稻田_初始化);
    }
    ICommand _宫阙稻田升级按钮;
    public ICommand 宫阙稻田升级按钮
    {
        get { return _宫阙稻田升级按钮; }
        set { this.SetProperty(ref _宫阙稻田升级按钮, value);}
    }
}
