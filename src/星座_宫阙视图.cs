/*
 * Drives a cultivation screen whose values come from server events. On初始化 stores the experience
 * range, current cultivation, the started and permanent flags, the breakthrough cost and two
 * timers into bound properties. LateUpdate runs only after a start and only while the named flow's
 * active node equals NodeName. Each frame there it counts down both the session time (_endSecond)
 * and a harvest cycle of `duration` seconds. Each time the cycle runs out it asks the server for a
 * harvest. Awake resolves the flow controller, OnStart builds the commands, and OnEnable/OnDisable
 * add and remove the two event listeners as a pair.
 */
using System;
using System.Linq;
using Doozy.Runtime.Nody;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using ExitGames.Client.Photon;
using Hope.Common;
using Hope.Common.Code;
using MongoDB.Bson;
using Peppermint.DataBinding;
using UnityEngine;

public class 星座_宫阙视图 : BaseViewModel<星座_宫阙视图>
{

    private bool isShow;
    /// <summary>
    /// Seconds left in the whole session, received as a short and widened to float; LateUpdate
    /// subtracts frame time from it and 更新剩余时间 formats it.
    /// </summary>
    private float _endSecond;

    private FlowController flow;
    /// <summary>
    /// Latches to true the first frame flow, flow.flow and its activeNode are all non-null, and
    /// stays true.
    /// </summary>
    private bool isFlowReady;

    public string FlowName = "修真";
    public string NodeName = "道场";

    /// <summary>
    /// Length of one harvest cycle and the divisor for the progress bar; remainSecond counts down
    /// from it and is reset to it after each harvest request.
    /// </summary>
    private float duration = 5f;
    private float remainSecond = 5f;

    private bool _是否开始;

    public bool 是否开始
    {
        get { return _是否开始; }
        set { SetProperty(ref _是否开始, value); }
    }

    private bool _是否永久修炼;

    public bool 是否永久修炼
    {
        get { return _是否永久修炼; }
        set { SetProperty(ref _是否永久修炼, value); }
    }


    private string _剩余时间;

    public string 剩余时间
    {
        get { return _剩余时间; }
        set { SetProperty(ref _剩余时间, value); }
    }

    private string _境界;

    public string 境界
    {
        get { return _境界; }
        set { SetProperty(ref _境界, value); }
    }

    private string _修炼剩余时间;

    public string 修炼剩余时间
    {
        get { return _修炼剩余时间; }
        set { SetProperty(ref _修炼剩余时间, value); }
    }

    private int _最大经验值;

    public int 最大经验值
    {
        get { return _最大经验值; }
        set { SetProperty(ref _最大经验值, value); }
    }

    private int _最小经验值;

    public int 最小经验值
    {
        get { return _最小经验值; }
        set { SetProperty(ref _最小经验值, value); }
    }

    private int _增加经验值;

    public int 增加经验值
    {
        get { return _增加经验值; }
        set { SetProperty(ref _增加经验值, value); }
    }

    private long _当前修为;

    public long 当前修为
    {
        get { return _当前修为; }
        set { SetProperty(ref _当前修为, value); }
    }

    private string _进度条时间;

    public string 进度条时间
    {
        get { return _进度条时间; }
        set { SetProperty(ref _进度条时间, value); }
    }

    private float _进度条;

    public float 进度条
    {
        get { return _进度条; }
        set { SetProperty(ref _进度条, value); }
    }

    private ICommand _修炼加速按钮;

    public ICommand 修炼加速按钮
    {
        get { return _修炼加速按钮; }
        set { SetProperty(ref _修炼加速按钮, value); }
    }


    private bool _是否满级;

    public bool 是否满级
    {
        get { return _是否满级; }
        set { SetProperty(ref _是否满级, value); }
    }

    private long _渡劫消耗;

    public long 渡劫消耗
    {
        get { return _渡劫消耗; }
        set { SetProperty(ref _渡劫消耗, value); }
    }

    private ICommand _修炼按钮;

    public ICommand 修炼按钮
    {
        get { return _修炼按钮; }
        set { SetProperty(ref _修炼按钮, value); }
    }

    private ICommand _渡劫按钮;

    public ICommand 渡劫按钮
    {
        get { return _渡劫按钮; }
        set { SetProperty(ref _渡劫按钮, value); }
    }

    private void OnEnable()
    {
        // The same handlers are removed in OnDisable, so a disabled view receives neither event.
        NetworkFactory.AddSubEventListener(SubEventCode.修真_修炼_初始化, On初始化);
        NetworkFactory.AddSubEventListener(SubEventCode.洪荒_人物信息, On洪荒_人物信息);
    }

    private void On洪荒_人物信息(EventData response)
    {
        // Overwrites the realm name that On初始化 also sets, so whichever of the two events arrives
        // last decides what is shown.
        GameUtils.TryReadDic(response.Parameters, 38, out string 境界名称);
        境界 = 境界名称;
    }

    private void On初始化(EventData response)
    {
        Debug.LogFormat("修炼初始化");

        // Parameter keys 1 to 10 are each read into a typed local before being copied into bound
        // properties.
        GameUtils.TryReadDic(response.Parameters, 1, out int minExp);
        GameUtils.TryReadDic(response.Parameters, 2, out int maxExp);
        GameUtils.TryReadDic(response.Parameters, 3, out long currentExp);
        GameUtils.TryReadDic(response.Parameters, 4, out bool isReady);
        GameUtils.TryReadDic(response.Parameters, 5, out bool isForever);
        GameUtils.TryReadDic(response.Parameters, 6, out short endSecond);
        GameUtils.TryReadDic(response.Parameters, 7, out long tupoExp);
        GameUtils.TryReadDic(response.Parameters, 8, out float remainTime);
        GameUtils.TryReadDic(response.Parameters, 9, out int jingjieType);
        GameUtils.TryReadDic(response.Parameters, 10, out string serverName);

        最小经验值 = minExp;
        最大经验值 = maxExp;
        当前修为 = currentExp;
        是否开始 = isReady;
        是否永久修炼 = isForever;
        渡劫消耗 = tupoExp;
        // Shows the enum member name; a number with no matching member prints as the number
        // itself.
        境界 = ((境界类型)jingjieType).ToString();

        所属大区 = serverName;

        // A zero breakthrough cost is read as max level; this is the only place 是否满级 is set, and
        // it is never set back to false.
        if (tupoExp == 0)
        {
            是否满级 = true;
        }

        _endSecond = endSecond;
        remainSecond = remainTime;

        // When not started, LateUpdate returns early, so the cleared bar and time stay blank.
        if (!是否开始)
        {
            进度条 = 0;
            进度条时间 = "";
        }
    }

    void 更新剩余时间()
    {
        if (_endSecond > 0)
        {
            // Rounds up, so 0.2 seconds left shows as 00:01 and the display reaches 00:00 only at
            // zero; past one hour the minutes count on, so 3725 seconds show as 62:05.
            var time = TimeSpan.FromSeconds(Math.Ceiling(_endSecond));
            修炼剩余时间 = string.Format("{0:00}:{1:00}", (int)time.TotalMinutes, time.Seconds);
        }
        else
        {
            // A session with no time left, or a countdown that went below zero, shows a fixed
            // zero.
            修炼剩余时间 = "00:00";
        }
    }


    private void OnDisable()
    {
        NetworkFactory.RemoveSubEventListener(SubEventCode.修真_修炼_初始化, On初始化);
        NetworkFactory.RemoveSubEventListener(SubEventCode.洪荒_人物信息, On洪荒_人物信息);
    }

    protected override void OnStart()
    {
        渡劫按钮 = new DelegateCommand(On渡劫按钮);
        修炼按钮 = new DelegateCommand(On修炼按钮);
    }

    protected override void Awake()
    {
        base.Awake();
        // Null when no controller has that name; isFlowReady then never latches and no timer ever
        // runs.
        flow = FlowControllerManager.Instance.ControllerList
            .FirstOrDefault(p => p.name == FlowName);
    }

    private void LateUpdate()
    {
        // Nothing ticks until the server reports a started session.
        if (!是否开始)
        {
            return;
        }

        if (!isFlowReady && flow != null && flow.flow != null && flow.flow.activeNode != null)
        {
            isFlowReady = true;
        }


        // Both countdowns pause whenever the flow leaves the NodeName node, since time is
        // subtracted only inside this block.
        if (isFlowReady && flow.flow.activeNode.nodeName == NodeName)
        {
            if (_endSecond > 0)
            {
                // May overshoot below zero by one frame; 更新剩余时间 shows that as 00:00.
                _endSecond -= Time.deltaTime;
            }

            if (remainSecond > 0)
            {
                remainSecond -= Time.deltaTime;
                // With duration 5, remainSecond 2.5 gives a bar of 0.5, so the bar empties as the
                // cycle ends.
                进度条 = remainSecond / duration;

                // Rounded up, so 4.3 seconds left shows as 00:05.
                进度条时间 = TimeSpan.FromSeconds(Math.Ceiling(remainSecond)).ToString(@"mm\:ss");
            }
            else if (_endSecond > 0 || 是否永久修炼)
            {
                // The cycle restarts while session time remains or the session is permanent, and a
                // harvest request is sent each time.
                remainSecond = duration;
                NetworkFactory.SendOperationEvent(OperationEventCode.Get星座游戏_修炼_收获);
            }
            else
            {
                // Stops further ticking from the next frame; the bar keeps its last value until
                // the next On初始化.
                是否开始 = false;
            }


            // Refreshed every ticking frame so the session display tracks _endSecond.
            更新剩余时间();
        }
    }


    private void On修炼按钮()
    {
        // Sends the exit-cultivation operation; the view changes only when the server answers with
        // events.
        NetworkFactory.SendOperationEvent(OperationEventCode.Get星座游戏_修炼_退出修炼);
    }

    private void On渡劫按钮()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.Get星座游戏_修炼_渡劫);
    }


    private string _所属大区;

    public string 所属大区
    {
        get { return _所属大区; }
        set { SetProperty(ref _所属大区, value); }
    }


    public override void OnShowStart()
    {
        // Asks for a harvest each time the view is shown, before any countdown has run.
        NetworkFactory.SendOperationEvent(OperationEventCode.Get星座游戏_修炼_收获);
        isShow = true;
    }
}
