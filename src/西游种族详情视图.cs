/*
 * Detail view model for a race entry, built the same way as the treasure view but with its own
 * view name, events, operation codes and one cost value. OnStart finds the UIView and builds the
 * commands. On详情 fills properties and attributes from the server event and shows the view. Buttons
 * send their operation with the latest Id.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Doozy.Runtime.UIManager.Containers;
using ExitGames.Client.Photon;
using Hope.Common;
using Hope.Common.Code;
using MongoDB.Bson;
using Peppermint.DataBinding;
using UnityEngine;

public class 西游种族详情视图 : BaseViewModel<西游种族详情视图>
{
    UIView _view;

    /// <summary>
    /// Taken from each detail event and sent with each button's operation.
    /// </summary>
    public ObjectId Id;


    public ObservableList<人物界面视图.GainItemViewModel> 属性列表 { get; } =
        new ObservableList<人物界面视图.GainItemViewModel>();


    private Color _颜色;

    public Color 颜色
    {
        get { return _颜色; }
        set { SetProperty(ref _颜色, value); }
    }

    private string _分类;

    public string 分类
    {
        get { return _分类; }
        set { SetProperty(ref _分类, value); }
    }

    private int _消耗;

    public int 消耗
    {
        get { return _消耗; }
        set { SetProperty(ref _消耗, value); }
    }


    private string _名字;

    public string 名字
    {
        get { return _名字; }
        set { SetProperty(ref _名字, value); }
    }

    private int _等级;

    public int 等级
    {
        get { return _等级; }
        set { SetProperty(ref _等级, value); }
    }

    private int _拥有数量;

    public int 拥有数量
    {
        get { return _拥有数量; }
        set { SetProperty(ref _拥有数量, value); }
    }

    private int _升级需要数量;

    public int 升级需要数量
    {
        get { return _升级需要数量; }
        set { SetProperty(ref _升级需要数量, value); }
    }

    private bool _是否已装备;

    public bool 是否已装备
    {
        get { return _是否已装备; }
        set { SetProperty(ref _是否已装备, value); }
    }


    private ICommand _升级按钮;

    public ICommand 升级按钮
    {
        get { return _升级按钮; }
        set { SetProperty(ref _升级按钮, value); }
    }

    private ICommand _关闭按钮;

    public ICommand 关闭按钮
    {
        get { return _关闭按钮; }
        set { SetProperty(ref _关闭按钮, value); }
    }

    private ICommand _重置按钮;

    public ICommand 重置按钮
    {
        get { return _重置按钮; }
        set { SetProperty(ref _重置按钮, value); }
    }

    private ICommand _装备按钮;

    public ICommand 装备按钮
    {
        get { return _装备按钮; }
        set { SetProperty(ref _装备按钮, value); }
    }

    private ICommand _卸下按钮;

    public ICommand 卸下按钮
    {
        get { return _卸下按钮; }
        set { SetProperty(ref _卸下按钮, value); }
    }


    protected override void OnStart()
    {
        // Looked up once; when null, only an error is logged and later Hide or Show calls throw.
        _view = UIView.database.FirstOrDefault(p =>
            p.Id.Category == "详情页" && p.Id.Name == "种族详情");

        if (_view == null)
        {
            Debug.LogErrorFormat("{0}页面丢失", GetType().Name);
        }


        卸下按钮 = new DelegateCommand(On卸下按钮);
        装备按钮 = new DelegateCommand(On装备按钮);
        升级按钮 = new DelegateCommand(On升级按钮);
        关闭按钮 = new DelegateCommand(On关闭按钮);
        重置按钮 = new DelegateCommand(On重置按钮);
    }

    void On重置按钮()
    {
        // Numeric operation code sent with the current Id; the view stays open.
        NetworkFactory.SendOperationEvent(9080, Id);
    }


    void On卸下按钮()
    {
        // Closes the view before the unequip request goes out.
        _view.Hide();
        NetworkFactory.SendOperationEvent(OperationEventCode.Get星座游戏_装备_卸下种族, Id);
    }

    void On装备按钮()
    {
        _view.Hide();
        NetworkFactory.SendOperationEvent(OperationEventCode.Get星座游戏_装备_装备种族, Id);
    }

    void On升级按钮()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.Get星座游戏_装备_强化种族, Id);
    }


    private void OnEnable()
    {
        // Removed in OnDisable, so a disabled view ignores race detail events.
        NetworkFactory.AddSubEventListener(SubEventCode.洪荒_种族详情, On详情);
    }

    private void OnDisable()
    {
        NetworkFactory.RemoveSubEventListener(SubEventCode.洪荒_种族详情, On详情);
    }

    void On关闭按钮()
    {
        _view.Hide();
    }

    void On详情(EventData response)
    {
        GameUtils.TryReadDic(response.Parameters, 3, out string 名称);
        GameUtils.TryReadDic(response.Parameters, 2, out string 分类名);
        GameUtils.TryReadDic(response.Parameters, 4, out int 等级值);
        GameUtils.TryReadDic(response.Parameters, 13, out bool 已装备);
        GameUtils.TryReadDic(response.Parameters, 7, out QualityTypeCode 品质);
        GameUtils.TryReadDic(response.Parameters, 0, out ObjectId itemId);
        // This view reads a single cost from key 19, where the treasure view reads two separate
        // costs.
        GameUtils.TryReadDic(response.Parameters, 19, out int 消耗值);


        消耗 = 消耗值;

        Debug.LogFormat("isUsed=" + 已装备);

        // Later button presses target the race in this event.
        Id = itemId;
        名字 = 名称;
        分类 = 分类名;
        等级 = 等级值;
        是否已装备 = 已装备;
        颜色 = 品质.ToQualityColor();

        // Emptied before refilling; without key 9 no attributes are shown.
        属性列表.Clear();
        if (GameUtils.TryReadDic(response.Parameters, 9, out IList 属性数据))
        {
            // Each element must be a Dictionary<byte, object>, otherwise the cast throws.
            foreach (Dictionary<byte, object> pair in 属性数据)
            {
                GameUtils.TryReadDic(pair, 1, out string 属性名);
                GameUtils.TryReadDic(pair, 2, out string 属性值);
                属性列表.Add(new 人物界面视图.GainItemViewModel
                {
                    Name = 属性名,
                    GainValue = 属性值
                });
            }
        }


        // Displayed last, once all bound values are in place.
        _view.Show();
    }
}
