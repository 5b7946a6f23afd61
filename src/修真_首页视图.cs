/*
 * Drives a cultivation home screen. Showing the view asks the server for data, and the registered
 * event handlers copy server replies into bindable properties: initial progress, realm name,
 * speed-up values and the power leaderboard. Each frame, LateUpdate runs a local countdown of one
 * cultivation cycle, but only while cultivation is started and the flow graph's active node is
 * this screen. Whenever a cycle runs out and time remains or cultivation is permanent, it restarts
 * the countdown and asks the server for one more cycle. A static AddMessage call keeps a short
 * system-message list and scrolls its view to the bottom.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Doozy.Runtime.Nody;
using ExitGames.Client.Photon;
using Hope.Common.Code;
using Peppermint.DataBinding;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class 修真_首页视图: BaseViewModel<修真_首页视图>
{
    /// <summary>
    /// Capped at five entries by AddMessage, which removes the oldest before adding a new one.
    /// </summary>
    public ObservableList<修真_战斗视图.MessageItemViewModel> 首页系统消息列表 { get; set; } = new ObservableList<修真_战斗视图.MessageItemViewModel>();
    
    private bool isShow = false;
    public ObservableList<ItemViewModel> ItemList { get; } =new ObservableList<ItemViewModel>();

    /// <summary>
    /// Length in seconds of one local cycle; remainSecond counts down from it, and the progress bar
    /// is remainSecond / duration, so 2.5 left of 5 shows 0.5.
    /// </summary>
    float duration = 5;
    float remainSecond = 5;
    

    private void OnEnable()
    {
       
        
        
        // Each registration here has a matching removal in OnDisable with the same method, so a
        // disabled view stops receiving these events.
        NetworkFactory.AddSubEventListener(SubEventCode.修真_修炼_初始化, On初始化);
        NetworkFactory.AddSubEventListener(SubEventCode.洪荒_人物信息, On洪荒_人物信息); 
        NetworkFactory.AddSubEventListener(SubEventCode.修真_修炼_加速查询, On修真_修炼_加速查询);
        NetworkFactory.AddSubEventListener(SubEventCode.排行榜_战力榜, On排行榜_战力榜);
    }
    void On修真_修炼_加速查询(EventData response)
    {
        // Keys 1 to 5 of the reply carry the five values in this order; no key is read for 符篆加速值.
        GameUtils.TryReadDic(response.Parameters, 1, out int 功法加速值);
        GameUtils.TryReadDic(response.Parameters, 2, out float 练功房加速最小值);
        GameUtils.TryReadDic(response.Parameters, 3, out float 练功房加速最大值);
        GameUtils.TryReadDic(response.Parameters, 4, out int 阵法加速值);
        GameUtils.TryReadDic(response.Parameters, 5, out int 羁绊加速值);
        
        this.功法加速值 = 功法加速值;
        this.练功房加速最小值 = 练功房加速最小值;
        this.练功房加速最大值 = 练功房加速最大值;
        // Set to zero on every speed-up reply, whatever its earlier value was.
        this.符篆加速值 = 0;
        this.阵法加速值 = 阵法加速值;
        this.羁绊加速值 = 羁绊加速值;
    }
    void OnDisable()
    {
        
        NetworkFactory.RemoveSubEventListener(SubEventCode.修真_修炼_初始化, On初始化);
        NetworkFactory.RemoveSubEventListener(SubEventCode.洪荒_人物信息, On洪荒_人物信息);
        NetworkFactory.RemoveSubEventListener(SubEventCode.修真_修炼_加速查询, On修真_修炼_加速查询);
        NetworkFactory.RemoveSubEventListener(SubEventCode.排行榜_战力榜, On排行榜_战力榜);
    }

    void On洪荒_人物信息(EventData response)
    {
        // Only key 38 of the character-info event is used here; it holds the realm name shown on
        // this screen.
        GameUtils.TryReadDic(response.Parameters, 38, out string 境界名称);
        境界 = 境界名称;
    }
     private void On初始化(EventData response)
     {
         Debug.LogFormat("修炼初始化");
         
         GameUtils.TryReadDic(response.Parameters, 1, out int minExp);
         GameUtils.TryReadDic(response.Parameters, 2, out int maxExp);
         GameUtils.TryReadDic(response.Parameters, 3, out long currentExp);
         GameUtils.TryReadDic(response.Parameters, 4, out bool isReady);
         GameUtils.TryReadDic(response.Parameters, 5, out bool isForever);
         // Read as a short, so the total remaining seconds sent this way lie between -32768 and
         // 32767.
         GameUtils.TryReadDic(response.Parameters, 6, out short endSecond);
         GameUtils.TryReadDic(response.Parameters, 7, out long lingqi);
         
         // Time left in the current cycle, used below to resume the local countdown at the
         // server's point instead of at a full duration.
         GameUtils.TryReadDic(response.Parameters, 8, out float remainTime);
                 
        
                 
         最小经验值 = minExp;
         最大经验值 = maxExp;
         当前修为 =  currentExp;
         是否开始 = isReady;
         是否永久修炼 = isForever;
         渡劫消耗 = lingqi;
         // A cultivation cost of zero marks the maximum level; this only sets the flag, and a
         // later nonzero cost does not clear it.
         if (lingqi == 0)
         {
             是否满级 = true;
           
         }
        
        
         _endSecond = endSecond;
         remainSecond = remainTime;

         // LateUpdate returns at once while not started, so without this reset the bar and its
         // label would keep their last values.
         if (!是否开始)
         {
            
             进度条 = 0f;
             进度条时间 = "";
         }
     }
     /// <summary>
     /// Total remaining cultivation seconds: set by the init reply, lowered by frame time in
     /// LateUpdate and formatted by 更新剩余时间.
     /// </summary>
     private float _endSecond=0;
     
     /// <summary>
     /// Formats the remaining total time, rounded up to whole seconds. For example, 65.2 s becomes
     /// Ceiling 66 and shows "01:06"; an hour or more counts on in minutes, 3725 s showing "62:05". Zero or
     /// negative values show "00:00".
     /// </summary>
     void 更新剩余时间()
     {
         if (_endSecond > 0)
         {
             TimeSpan timeSpan =  TimeSpan.FromSeconds(Math.Ceiling(_endSecond));
             修炼剩余时间 = string.Format("{0:00}:{1:00}", (int)timeSpan.TotalMinutes, timeSpan.Seconds);
         }else
        {
           
            修炼剩余时间 = "00:00";
        }
    

     }
    /// <summary>
    /// Must equal the active node's name in the flow graph for LateUpdate to advance the
    /// countdowns.
    /// </summary>
    string nodeName = "修真首页";
    FlowController flow;
    /// <summary>
    /// Latches to true once the flow and its active node exist, and is never reset afterwards.
    /// </summary>
    bool isFlowReady; 
    protected override void OnStart()
    {
         
         渡劫按钮 = new DelegateCommand(On渡劫按钮);
         修炼按钮 = new DelegateCommand(On修炼按钮);
         修炼加速按钮 = new DelegateCommand(On查询修炼加速按钮);
       
       
          
    }

    protected override void Awake()
    {
        base.Awake();
        // Finds the flow controller by the name "修真"; if none matches, flow stays null and the
        // countdown in LateUpdate never runs.
        flow = FlowControllerManager.Instance.ControllerList.FirstOrDefault(p => p.name == "修真");
    }

    private ScrollRect messageScrollView;
    /// <summary>
    /// 消息滚动窗口
    /// </summary>
    public ScrollRect MessageScrollView
    {
        get { return messageScrollView; }
        set { messageScrollView = value; }
    }
    
    
    IEnumerator ScrollDown()
    {
        
        // Waits until the end of the frame so the newly added message row is laid out before the
        // scroll position is set.
        yield return new WaitForEndOfFrame();
        
            if (MessageScrollView != null)
            {
                // A vertical normalized position of 0 is the bottom of a ScrollRect, where the
                // newest message sits.
                MessageScrollView.verticalNormalizedPosition = 0;
            
       
        }
    }

    /// <summary>
    /// 添加系统消息
    /// </summary>
    /// <param name="message">消息</param>
    public static void AddMessage(string message)
    {
        // Being static, the call quietly drops the message when no instance of the view exists.
        if (Instance == null) return;
        
        // With five messages present, adding a sixth first removes index 0, so the count stays at
        // five.
        if (Instance.首页系统消息列表.Count >= 5)
        {
            Instance.首页系统消息列表.RemoveAt(0);
        }

        var vm = new 修真_战斗视图.MessageItemViewModel();
        vm.Message = message;
       
        Instance.首页系统消息列表.Add(vm);
        Instance.StartCoroutine(Instance.ScrollDown());
    }
    public enum 水果类型:byte
    {
        西瓜,
        苹果,
        香蕉,
    }

    private void On修炼按钮()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.修真_修炼);   
    }

    private void On渡劫按钮()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.修真_修炼_渡劫);   
    }

   
    /// <summary>
    /// Asks for fresh cultivation data each time the view is shown.
    /// </summary>
    public override void OnShowStart()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.修真_修炼_请求数据);   

        isShow = true;
    }
    
    /// <summary>
    /// Public rather than an override; it tells the server the screen was hidden.
    /// </summary>
    public void OnHide()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.修真_修炼_隐藏界面); 
        isShow = false;
    }
 
    void LateUpdate()
    {
        if (!是否开始)
        {
            return;
        }
        
        // At startup the flow, its graph or its active node may still be missing; ticking waits
        // until all three exist.
        if (isFlowReady == false && flow != null  && flow.flow != null && flow.flow.activeNode != null)
        {
            isFlowReady = true;
        }
        // Safe to dereference only because isFlowReady is set after the null checks above; time
        // spent while another node is active is not counted locally.
        if (isFlowReady && flow.flow.activeNode.nodeName == nodeName)
        {
            if (this._endSecond > 0.0)
            {
                this._endSecond -= Time.deltaTime;
               
            }
            
            // Example with duration 5: at remainSecond 0.3 and a frame of 0.5, it drops to -0.2,
            // the bar shows -0.04 and the label "00:00". The next frame takes the second branch,
            // restarts at 5 and requests one cycle. If no end time is left and cultivation is not
            // permanent, it stops instead.
            if (remainSecond > 0.0)
            {
              
                this.remainSecond -= Time.deltaTime;
                this.进度条 = this.remainSecond / this.duration;
                // Rounds up to whole seconds in mm:ss form, so 4.2 s shows "00:05".
                this.进度条时间 =  TimeSpan.FromSeconds(Math.Ceiling(remainSecond)).ToString(@"mm\:ss");
            }
            else if (_endSecond>0 || 是否永久修炼)
            {
                remainSecond = duration;
                NetworkFactory.SendOperationEvent(OperationEventCode.修真_修炼_单次_请求);
            }
            else
            {
                是否开始 = false;
            }
            // Runs on every ticking frame, including the frame where cultivation stops.
            更新剩余时间();
            
        }
    }
    /// <summary>
    /// Backing fields of the bindable properties below; each setter goes through SetProperty.
    /// </summary>
    private ICommand _修炼加速按钮;

    private bool _是否满级;

    private long _渡劫消耗;

    private ICommand _修炼按钮;
    private ICommand _渡劫按钮;
    private float _进度条;
    private string _进度条时间;
    private long _当前修为;
    private int _增加经验值;
    private int _最小经验值;
    private int _最大经验值;
    private bool _是否开始;
    private bool _是否永久修炼;
    private string _修炼剩余时间;
    private string _境界;
    private string _外号;
    private float _岁数;
    private int _时间;
    private bool _性别;
    private 水果类型 _最爱水果;
    private string _剩余时间;
    private int _我的排名;
    private int _我的战力;
    private int _功法加速值;
    private float _练功房加速最小值;
    private float _练功房加速最大值;
    private int _符篆加速值;
    private int _阵法加速值;
    private int _羁绊加速值;

    void On查询修炼加速按钮()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.修真_修炼_加速查询);
    }

    private void On排行榜_战力榜(EventData response)
    {
        // Cleared first, so a reply without key 1 leaves the leaderboard empty.
        ItemList.Clear();
        if (GameUtils.TryReadDic(response.Parameters, 1, out IList list))
        {
            // Each entry must be a Dictionary<byte,object>, since the foreach casts every element
            // to it.
            foreach (Dictionary<byte,object> data in list)
            {
                GameUtils.TryReadDic(data, 1, out int rank);
                GameUtils.TryReadDic(data, 2, out int playerId);
                GameUtils.TryReadDic(data, 3, out string nickName);
                GameUtils.TryReadDic(data, 4, out int zhanli);

                ItemViewModel vm = new ItemViewModel(){ PlayerId = playerId, Rank = rank,名字 = nickName, 战力 = zhanli };
                ItemList.Add(vm);
            }
        }
        // Keys 2 and 3 sit outside the row list and are read whether or not the list was present.
        GameUtils.TryReadDic(response.Parameters, 2, out int minRank);
        GameUtils.TryReadDic(response.Parameters, 3, out int minPower);

        我的排名 = minRank;
        我的战力 = minPower;

    }

    void 点击按钮(ItemViewModel vm)
    {
        
    }
    
    
    /// <summary>
    /// One leaderboard row. Name, rank and power notify bindings on change; PlayerId is a plain
    /// field and does not.
    /// </summary>
    public class ItemViewModel : BindableObject
    {
        public int PlayerId;
        private string _名字;
        private int _rank;
        private int _战力;

        public string 名字
        {
            get => _名字;
            set => SetProperty(ref _名字, value);
        }

        public int Rank
        {
            get => _rank;
            set => SetProperty(ref _rank, value);
        }

        public int 战力
        {
            get => _战力;
            set => SetProperty(ref _战力, value);
        }
    }

    public ICommand 修炼加速按钮
    {
        get => _修炼加速按钮;
        set => SetProperty(ref _修炼加速按钮, value);
    }

    public bool 是否满级
    {
        get => _是否满级;
        set => SetProperty(ref _是否满级, value);
    }

    public long 渡劫消耗
    {
        get => _渡劫消耗;
        set => SetProperty(ref _渡劫消耗, value);
    }

    public ICommand 修炼按钮
    {
        get => _修炼按钮;
        set => SetProperty(ref _修炼按钮, value);
    }

    public ICommand 渡劫按钮
    {
        get => _渡劫按钮;
        set => SetProperty(ref _渡劫按钮, value);
    }

    public float 进度条
    {
        get => _进度条;
        set => SetProperty(ref _进度条, value);
    }

    public string 进度条时间
    {
        get => _进度条时间;
        set => SetProperty(ref _进度条时间, value);
    }

    public long 当前修为
    {
        get => _当前修为;
        set => SetProperty(ref _当前修为, value);
    }

    public int 增加经验值
    {
        get => _增加经验值;
        set => SetProperty(ref _增加经验值, value);
    }

    public int 最小经验值
    {
        get => _最小经验值;
        set => SetProperty(ref _最小经验值, value);
    }

    public int 最大经验值
    {
        get => _最大经验值;
        set => SetProperty(ref _最大经验值, value);
    }

    public bool 是否开始
    {
        get => _是否开始;
        set => SetProperty(ref _是否开始, value);
    }

    public bool 是否永久修炼
    {
        get => _是否永久修炼;
        set => SetProperty(ref _是否永久修炼, value);
    }

    public string 修炼剩余时间
    {
        get => _修炼剩余时间;
        set => SetProperty(ref _修炼剩余时间, value);
    }

    public string 境界
    {
        get => _境界;
        set => SetProperty(ref _境界, value);
    }

    public string 外号
    {
        get => _外号;
        set => SetProperty(ref _外号, value);
    }

    public float 岁数
    {
        get => _岁数;
        set => SetProperty(ref _岁数, value);
    }

    public int 时间
    {
        get => _时间;
        set => SetProperty(ref _时间, value);
    }

    public bool 性别
    {
        get => _性别;
        set => SetProperty(ref _性别, value);
    }

    public 水果类型 最爱水果
    {
        get => _最爱水果;
        set => SetProperty(ref _最爱水果, value);
    }

    public string 剩余时间
    {
        get => _剩余时间;
        set => SetProperty(ref _剩余时间, value);
    }
    
    

    public int 我的排名
    {
        get => _我的排名;
        set => SetProperty(ref _我的排名, value);
    }

    public int 我的战力
    {
        get => _我的战力;
        set => SetProperty(ref _我的战力, value);
    }

    public int 功法加速值
    {
        get => _功法加速值;
        set => SetProperty(ref _功法加速值, value);
    }

    public float 练功房加速最小值
    {
        get => _练功房加速最小值;
        set => SetProperty(ref _练功房加速最小值, value);
    }

    public float 练功房加速最大值
    {
        get => _练功房加速最大值;
        set => SetProperty(ref _练功房加速最大值, value);
    }

    public int 符篆加速值
    {
        get => _符篆加速值;
        set => SetProperty(ref _符篆加速值, value);
    }

    public int 阵法加速值
    {
        get => _阵法加速值;
        set => SetProperty(ref _阵法加速值, value);
    }

    public int 羁绊加速值
    {
        get => _羁绊加速值;
        set => SetProperty(ref _羁绊加速值, value);
    }
}
