/*
 * Backs a data-bound screen that shows five element levels, formation stats, three resource rows
 * and a countdown bar, all filled from one server event. Enabling the component subscribes the
 * handler and disabling unsubscribes it. OnShowStart sends the 家园界面展开 request, and the handler
 * copies every value it reads into a bindable property. LateUpdate does nothing until the flow
 * controller found in Awake has an active node. After that it ticks the countdown only while that
 * node is the one named by nodeName, and sends the same request again each time the countdown runs
 * out.
 */
using ExitGames.Client.Photon;
using Hope.Common.Code;
using MongoDB.Bson;
using Peppermint.DataBinding;
using System.Collections.Generic;
using System.Linq;
using Doozy.Runtime.Nody;
using UnityEngine;
using System;

public class 星座_宫阙大阵视图:BaseViewModel<星座_宫阙大阵视图>
{
    /// <summary>
    /// Every event replaces the three resource colours with one of these two inspector colours, so
    /// the green, blue and black set in OnStart show only until an event has been handled.
    /// </summary>
    public Color 储量足够颜色;
    public Color 储量不足颜色;
    /// <summary>
    /// Flow node name that must be active for the countdown in LateUpdate to run.
    /// </summary>
    string nodeName="宫阙大阵";
    /// <summary>
    /// Length of one countdown cycle in seconds: remainSecond is reset to it on expiry and divided
    /// by it for the progress ratio.
    /// </summary>
    float duration=5f;
    /// <summary>
    /// Seconds left in the cycle; it is decremented each frame and overwritten by parameter 16 of
    /// every event.
    /// </summary>
    float remainSecond=5f;
    /// <summary>
    /// Set to true once the flow and its active node exist and never cleared again, so later frames
    /// go straight to the node-name check.
    /// </summary>
    bool isFlowReady;
    FlowController flow;
    void OnEnable()
    {
        NetworkFactory.AddSubEventListener(SubEventCode.修真_灵根_初始化,On修真_灵根_初始化);
    }
    void OnDisable()
    {
        NetworkFactory.RemoveSubEventListener(SubEventCode.修真_灵根_初始化,On修真_灵根_初始化);
    }
    /// <summary>
    /// Unpacks the reply by byte key. Keys 1 to 5 are nested dictionaries, one per element, each
    /// holding level at 1, bonus at 2 and upgrade cost at 3; keys 6 to 16 are flat values. The
    /// locals 等级, 属性加成 and 升级所需灵气 are reused for every element, and each block overwrites them
    /// before copying.
    /// </summary>
    private void On修真_灵根_初始化(EventData response)
    {
        GameUtils.TryReadDic(response.Parameters,1,out Dictionary<byte, object> 金);
        GameUtils.TryReadDic(金,1,out int 等级);
        GameUtils.TryReadDic(金,2,out int 属性加成);
        GameUtils.TryReadDic(金,3,out int 升级所需灵气);
        金等级=等级;
        // The bonus arrives as an integer in hundredths, so 250 becomes 2.5.
        金属性加成=属性加成/100f;
        金升级所需灵气=升级所需灵气;
        GameUtils.TryReadDic(response.Parameters,2,out Dictionary<byte, object> 木);
        GameUtils.TryReadDic(木,1,out 等级);
        GameUtils.TryReadDic(木,2,out 属性加成);
        GameUtils.TryReadDic(木,3,out 升级所需灵气);
        木等级=等级;
        木属性加成=属性加成/100f;
        木升级所需灵气=升级所需灵气;
        GameUtils.TryReadDic(response.Parameters,3,out Dictionary<byte, object> 水);
        GameUtils.TryReadDic(水,1,out 等级);
        GameUtils.TryReadDic(水,2,out 属性加成);
        GameUtils.TryReadDic(水,3,out 升级所需灵气);
        水等级=等级;
        水属性加成=属性加成/100f;
        水升级所需灵气=升级所需灵气;
        GameUtils.TryReadDic(response.Parameters,4,out Dictionary<byte, object> 火);
        GameUtils.TryReadDic(火,1,out 等级);
        GameUtils.TryReadDic(火,2,out 属性加成);
        GameUtils.TryReadDic(火,3,out 升级所需灵气);
        火等级=等级;
        火属性加成=属性加成/100f;
        火升级所需灵气=升级所需灵气;
        GameUtils.TryReadDic(response.Parameters,5,out Dictionary<byte, object> 土);
        GameUtils.TryReadDic(土,1,out 等级);
        GameUtils.TryReadDic(土,2,out 属性加成);
        GameUtils.TryReadDic(土,3,out 升级所需灵气);
        土等级=等级;
        土属性加成=属性加成/100f;
        土升级所需灵气=升级所需灵气;

        GameUtils.TryReadDic(response.Parameters,6,out int 聚灵阵等级);
        GameUtils.TryReadDic(response.Parameters,7,out int 灵气储量);
        GameUtils.TryReadDic(response.Parameters,8,out int 灵气储量上限);
        GameUtils.TryReadDic(response.Parameters,9,out int 基础效率);
        this.聚灵阵等级=聚灵阵等级;
        this.灵气储量=灵气储量;
        this.灵气储量上限=灵气储量上限;
        this.基础效率=基础效率;
        GameUtils.TryReadDic(response.Parameters,10,out int 木头总量);
        GameUtils.TryReadDic(response.Parameters,11,out int 石矿石总量);
        GameUtils.TryReadDic(response.Parameters,12,out int 铁矿石总量);
        GameUtils.TryReadDic(response.Parameters,13,out int 木材需求);
        GameUtils.TryReadDic(response.Parameters,14,out int 石头需求);
        GameUtils.TryReadDic(response.Parameters,15,out int 黑铁需求);
        this.木头总量=木头总量;
        this.木材需求=木材需求;
        // Only a strict shortfall picks the not-enough colour, so 10 wood against a need of 10
        // still shows the enough colour; stone and iron follow the same rule.
        if(木头总量<木材需求)
            木头颜色=储量不足颜色;
        else
            木头颜色=储量足够颜色;
        this.石矿石总量=石矿石总量;
        this.石头需求=石头需求;
        if(石矿石总量<石头需求)
            石头颜色=储量不足颜色;
        else
            石头颜色=储量足够颜色;
        this.铁矿石总量=铁矿石总量;
        this.黑铁需求=黑铁需求;
        if(铁矿石总量<黑铁需求)
            黑铁颜色=储量不足颜色;
        else
            黑铁颜色=储量足够颜色;
        // Read straight into the field, so a new event restarts the countdown mid-cycle from the
        // server's value.
        GameUtils.TryReadDic(response.Parameters,16,out remainSecond);

    }

    /// <summary>
    /// Binds each element's upgrade command to the shared click method with that element's 五行属性
    /// value, then sets the initial resource colours.
    /// </summary>
    protected override void OnStart()
    {
        金升级按钮=new DelegateCommand(()=>{
            点击升级灵根按钮(五行属性.金属性);
        });
        木升级按钮=new DelegateCommand(()=>{
            点击升级灵根按钮(五行属性.木属性);
        });
        水升级按钮=new DelegateCommand(()=>{
            点击升级灵根按钮(五行属性.水属性);
        });
        火升级按钮=new DelegateCommand(()=>{
            点击升级灵根按钮(五行属性.火属性);
        });
        土升级按钮=new DelegateCommand(()=>{
            点击升级灵根按钮(五行属性.土属性);
        });
        聚灵阵升级按钮=new DelegateCommand(点击聚灵阵升级按钮);
        木头颜色=Color.green;
        石头颜色=Color.blue;
        黑铁颜色=Color.black;
    }
    protected override void Awake()
    {
        base.Awake();
        // Takes the first controller named 洪荒, or null when there is none; LateUpdate waits until
        // it is non-null.
        flow=FlowControllerManager.Instance.ControllerList.FirstOrDefault(p=>p.name=="洪荒");
    }
    private void LateUpdate() {
        // These checks cover the next condition, which dereferences flow.flow.activeNode without
        // checking once isFlowReady is true.
        if(!isFlowReady&&flow!=null&&flow.flow!=null&&flow.flow.activeNode!=null)
        {
            isFlowReady=true;
        }
        if(isFlowReady&&flow.flow.activeNode.nodeName==nodeName)
        {
            if(remainSecond>0)
            {
                remainSecond-=Time.deltaTime;
                // For example, remainSecond 2.5 with duration 5 gives a bar of 0.5 and the text
                // 00:03, because the seconds are rounded up before formatting.
                进度条=remainSecond/duration;
                进度条文本=TimeSpan.FromSeconds(Math.Ceiling(remainSecond)).ToString(@"mm\:ss");
            }
            else
            {
                // Reset before sending, so the request goes out once per cycle rather than every
                // frame while the value stays at or below zero.
                remainSecond=duration;
                NetworkFactory.SendOperationEvent(OperationEventCode.家园界面展开);
            }
        }
    }
    void 点击聚灵阵升级按钮()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.聚灵阵升级);
    }
    void 点击升级灵根按钮(五行属性 五行)
    {
        // The element enum value is sent as a single byte parameter.
        NetworkFactory.SendOperationEvent(OperationEventCode.修真_灵根_升级,(byte)五行);
    }
    float _进度条;
    /// <summary>
    /// This and every bindable property below stores into its backing field through SetProperty,
    /// which the bound views rely on for change updates.
    /// </summary>
    public float 进度条
    {
        get { return _进度条; }
        set { this.SetProperty(ref _进度条, value);}
    }
    string _进度条文本;
    public string 进度条文本
    {
        get { return _进度条文本; }
        set { this.SetProperty(ref _进度条文本, value);}
    }
    ICommand _聚灵阵升级按钮;
    public ICommand 聚灵阵升级按钮
    {
        get { return _聚灵阵升级按钮; }
        set { this.SetProperty(ref _聚灵阵升级按钮, value);}
    }
    ICommand _金升级按钮;
    public ICommand 金升级按钮
    {
        get { return _金升级按钮; }
        set { this.SetProperty(ref _金升级按钮, value);}
    }
    ICommand _木升级按钮;
    public ICommand 木升级按钮
    {
        get { return _木升级按钮; }
        set { this.SetProperty(ref _木升级按钮, value);}
    }
    ICommand _水升级按钮;
    public ICommand 水升级按钮
    {
        get { return _水升级按钮; }
        set { this.SetProperty(ref _水升级按钮, value);}
    }
    ICommand _火升级按钮;
    public ICommand 火升级按钮
    {
        get { return _火升级按钮; }
        set { this.SetProperty(ref _火升级按钮, value);}
    }
    ICommand _土升级按钮;
    public ICommand 土升级按钮
    {
        get { return _土升级按钮; }
        set { this.SetProperty(ref _土升级按钮, value);}
    }
    int _聚灵阵等级;
    public int 聚灵阵等级
    {
        get { return _聚灵阵等级; }
        set { this.SetProperty(ref _聚灵阵等级, value);}
    }
    int _灵气储量;
    public int 灵气储量
    {
        get { return _灵气储量; }
        set { this.SetProperty(ref _灵气储量, value);}
    }
    int _灵气储量上限;
    public int 灵气储量上限
    {
        get { return _灵气储量上限; }
        set { this.SetProperty(ref _灵气储量上限, value);}
    }
    int _基础效率;
    public int 基础效率
    {
        get { return _基础效率; }
        set { this.SetProperty(ref _基础效率, value);}
    }
    int _木头总量;
    public int 木头总量
    {
        get { return _木头总量; }
        set { this.SetProperty(ref _木头总量, value);}
    }
    Color _木头颜色;
    public Color 木头颜色
    {
        get { return _木头颜色; }
        set { this.SetProperty(ref _木头颜色, value);}
    }
    Color _石头颜色;
    public Color 石头颜色
    {
        get { return _石头颜色; }
        set { this.SetProperty(ref _石头颜色, value);}
    }
    Color _黑铁颜色;
    public Color 黑铁颜色
    {
        get { return _黑铁颜色; }
        set { this.SetProperty(ref _黑铁颜色, value);}
    }



    int _石矿石总量;
    public int 石矿石总量
    {
        get { return _石矿石总量; }
        set { this.SetProperty(ref _石矿石总量, value);}
    }
    int _铁矿石总量;
    public int 铁矿石总量
    {
        get { return _铁矿石总量; }
        set { this.SetProperty(ref _铁矿石总量, value);}
    }

    float _金属性加成;
    public float 金属性加成
    {
        get { return _金属性加成; }
        set { this.SetProperty(ref _金属性加成, value);}
    }
    float _木属性加成;
    public float 木属性加成
    {
        get { return _木属性加成; }
        set { this.SetProperty(ref _木属性加成, value);}
    }
    float _水属性加成;
    public float 水属性加成
    {
        get { return _水属性加成; }
        set { this.SetProperty(ref _水属性加成, value);}
    }
    float _火属性加成;
    public float 火属性加成
    {
        get { return _火属性加成; }
        set { this.SetProperty(ref _火属性加成, value);}
    }
    float _土属性加成;
    public float 土属性加成
    {
        get { return _土属性加成; }
        set { this.SetProperty(ref _土属性加成, value);}
    }
    int _金等级;
    public int 金等级
    {
        get { return _金等级; }
        set { this.SetProperty(ref _金等级, value);}
    }
    int _木等级;
    public int 木等级
    {
        get { return _木等级; }
        set { this.SetProperty(ref _木等级, value);}
    }
    int _水等级;
    public int 水等级
    {
        get { return _水等级; }
        set { this.SetProperty(ref _水等级, value);}
    }
    int _火等级;
    public int 火等级
    {
        get { return _火等级; }
        set { this.SetProperty(ref _火等级, value);}
    }
    int _土等级;
    public int 土等级
    {
        get { return _土等级; }
        set { this.SetProperty(ref _土等级, value);}
    }

    int _金升级所需灵气;
    public int 金升级所需灵气
    {
        get { return _金升级所需灵气; }
        set { this.SetProperty(ref _金升级所需灵气, value);}
    }
    int _木升级所需灵气;
    public int 木升级所需灵气
    {
        get { return _木升级所需灵气; }
        set { this.SetProperty(ref _木升级所需灵气, value);}
    }
    int _水升级所需灵气;
    public int 水升级所需灵气
    {
        get { return _水升级所需灵气; }
        set { this.SetProperty(ref _水升级所需灵气, value);}
    }
    int _火升级所需灵气;
    public int 火升级所需灵气
    {
        get { return _火升级所需灵气; }
        set { this.SetProperty(ref _火升级所需灵气, value);}
    }
    int _土升级所需灵气;
    public int 土升级所需灵气
    {
        get { return _土升级所需灵气; }
        set { this.SetProperty(ref _土升级所需灵气, value);}
    }
    int _木材需求;
    public int 木材需求
    {
        get { return _木材需求; }
        set { this.SetProperty(ref _木材需求, value);}
    }
    int _石头需求;
    public int 石头需求
    {
        get { return _石头需求; }
        set { this.SetProperty(ref _石头需求, value);}
    }
    int _黑铁需求;
    public int 黑铁需求
    {
        get { return _黑铁需求; }
        set { this.SetProperty(ref _黑铁需求, value);}
    }

    /// <summary>
    /// Sends the same request that LateUpdate sends when the countdown runs out.
    /// </summary>
    public override void OnShowStart()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.家园界面展开);
    }
    public void OnHide()
    {
    }
}
