/*
 * View model for a ladder-match screen. Showing the view requests data from the server. Two server
 * events then fill the player's own summary and the ranked player list shown on screen. Three
 * button commands each send a single operation: start a match, claim a reward or buy more
 * attempts. Listeners are added in OnEnable and removed in OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Hope.Common.Code;
using UnityEngine;
using UnityEngine.SceneManagement;
using Peppermint.DataBinding;

public class 星座_天梯赛视图 : BaseViewModel<星座_天梯赛视图> {
    /// <summary>
    /// Segment values start at 1; the leaderboard reply's key 3 is read directly as this enum.
    /// </summary>
    public enum TianTiSectionEnum : byte {
        废铁 = 1,
        青铜,
        白银,
        黄金,
        铂金,
        钻石,
        王者
    }
    private ICommand _开始匹配按钮;

    private ICommand _领取奖励按钮;

    private ICommand _购买次数按钮;

    /// <summary>
    /// Attempts left and the attempt cap are bytes, so each lies between 0 and 255.
    /// </summary>
    private byte _剩余次数;

    private byte _次数上限;

    private int _我的分数;

    private string _我的名次;

    private string _我的段位;

    private string _我的名字;

    private int _我的Id;

    public ObservableList<排位赛视图> 排位赛列表 { get; } =new ObservableList<排位赛视图>();

    public ICommand 开始匹配按钮
    {
        get => _开始匹配按钮;
        set => SetProperty(ref _开始匹配按钮, value);
    }

    public ICommand 领取奖励按钮
    {
        get => _领取奖励按钮;
        set => SetProperty(ref _领取奖励按钮, value);
    }

    public ICommand 购买次数按钮
    {
        get => _购买次数按钮;
        set => SetProperty(ref _购买次数按钮, value);
    }

    public byte 剩余次数
    {
        get => _剩余次数;
        set => SetProperty(ref _剩余次数, value);
    }

    public byte 次数上限
    {
        get => _次数上限;
        set => SetProperty(ref _次数上限, value);
    }

    public int 我的分数
    {
        get => _我的分数;
        set => SetProperty(ref _我的分数, value);
    }

    public string 我的名次
    {
        get => _我的名次;
        set => SetProperty(ref _我的名次, value);
    }

    public string 我的段位
    {
        get => _我的段位;
        set => SetProperty(ref _我的段位, value);
    }

    public string 我的名字
    {
        get => _我的名字;
        set => SetProperty(ref _我的名字, value);
    }

    public int 我的Id
    {
        get => _我的Id;
        set => SetProperty(ref _我的Id, value);
    }

    /// <summary>
    /// Both listeners are removed again in OnDisable.
    /// </summary>
    private void OnEnable()
    {
        NetworkFactory.AddSubEventListener(SubEventCode.天梯赛_天梯排行, On天梯赛_天梯排行);
        NetworkFactory.AddSubEventListener(SubEventCode.天梯赛_我的排名,On天梯赛_我的排名);
    }

    private void On天梯赛_我的排名(EventData response)
    {
        GameUtils.TryReadDic(response.Parameters, 1, out int 我的Id);
        GameUtils.TryReadDic(response.Parameters, 2, out string 我的名字);
        GameUtils.TryReadDic(response.Parameters, 3, out string 我的段位);
        GameUtils.TryReadDic(response.Parameters, 4, out byte 剩余次数);
        GameUtils.TryReadDic(response.Parameters, 5, out byte 次数上限);
        // The rank is read as a byte, so it lies between 0 and 255.
        GameUtils.TryReadDic(response.Parameters, 6, out byte 我的排名);
        GameUtils.TryReadDic(response.Parameters, 7, out int 我的分数);

        this.我的Id = 我的Id;
        this.我的名字 = 我的名字;
        this.剩余次数 = 剩余次数;
        this.次数上限 = 次数上限;
        this.我的分数 = 我的分数;
        // Ranks above 100 show the unranked label, so 101 shows "未上榜" while 7 shows "第7名".
        if (我的排名>100)
        {
            this.我的名次 = "未上榜";
        }
        else
        {
            this.我的名次 = "第"+我的排名.ToString()+"名";
        }

        this.我的段位 = 我的段位;
        Debug.Log("wodeID"+我的Id.ToString());
    }

    private void On天梯赛_天梯排行(EventData response)
    {
        // Key 1 holds the rows; every element must be a Dictionary<byte,object> for the foreach
        // cast below.
        GameUtils.TryReadDic(response.Parameters, 1, out IList list);
        
        Debug.Log("shujulaile"+list.Count.ToString());
        // Cleared before refilling, so the list holds only the latest reply's rows, in the order
        // received.
        排位赛列表.Clear();
        foreach (Dictionary<byte,object> data in list)
        {
            GameUtils.TryReadDic(data, 1, out int 玩家Id);
            GameUtils.TryReadDic(data, 2, out string 玩家名字);
            GameUtils.TryReadDic(data, 3, out TianTiSectionEnum 玩家段位);
            GameUtils.TryReadDic(data, 4, out int 玩家积分);
            // Each row carries its own rank from key 5 rather than taking it from its position in
            // the list.
            GameUtils.TryReadDic(data, 5, out byte 玩家排名);

            排位赛视图 vm = new 排位赛视图();
            vm.玩家Id = 玩家Id;
            vm.玩家名字 = 玩家名字;
            vm.玩家段位 = 玩家段位;
            vm.玩家积分 = 玩家积分;
            vm.玩家排名 = 玩家排名;
            排位赛列表.Add(vm);
        }
    }

    private void OnDisable()
    {
        NetworkFactory.RemoveSubEventListener(SubEventCode.天梯赛_天梯排行, On天梯赛_天梯排行);
        NetworkFactory.RemoveSubEventListener(SubEventCode.天梯赛_我的排名, On天梯赛_我的排名);
    }
    /// <summary>
    /// The commands are created once when the view starts, and bindings read them through the
    /// notifying properties.
    /// </summary>
    protected override void OnStart()
    {
        开始匹配按钮 = new DelegateCommand(点击开始匹配按钮);
        领取奖励按钮 = new DelegateCommand(点击领取奖励按钮);
        购买次数按钮 = new DelegateCommand(点击购买次数按钮);
    }

    private void 点击购买次数按钮()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.天梯赛_购买次数);
    }

    private void 点击领取奖励按钮()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.天梯赛_领取奖励);
    }

    private void 点击开始匹配按钮()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.天梯赛_开始挑战);
    }

    /// <summary>
    /// Requests ladder data each time the view is shown; the replies arrive through the two
    /// registered events.
    /// </summary>
    public override void OnShowStart()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.天梯赛_请求数据);
        Debug.LogFormat("天梯赛打开了");
    }
    
    

    /// <summary>
    /// One ladder row; every property notifies bindings through SetProperty when its value changes.
    /// </summary>
    public class 排位赛视图 : BindableObject
    {
        private string _玩家名字;

        private int _玩家积分;

        private TianTiSectionEnum _玩家段位;

        private int _玩家Id;

        private byte _玩家排名;

        public string 玩家名字
        {
            get => _玩家名字;
            set => SetProperty(ref _玩家名字, value);
        }

        public int 玩家积分
        {
            get => _玩家积分;
            set => SetProperty(ref _玩家积分, value);
        }

        public TianTiSectionEnum 玩家段位
        {
            get => _玩家段位;
            set => SetProperty(ref _玩家段位, value);
        }

        public int 玩家Id
        {
            get => _玩家Id;
            set => SetProperty(ref _玩家Id, value);
        }

        public byte 玩家排名
        {
            get => _玩家排名;
            set => SetProperty(ref _玩家排名, value);
        }
    }
    
}
