/*
 * Drives an equipment screen with ten equipped-slot view models, one per HHItemEquipmentType, and
 * a paged, filtered ObservableList of unequipped items. Both are filled from server sub-events
 * that are registered in OnEnable and removed in OnDisable. The level, quality and part filters,
 * the lock toggle and the page buttons all lead to 查询数据, which sends the filter indices, lock flag
 * and current page. The server's reply then replaces ItemList and sets the page counters. Add and
 * delete events patch single entries in place, and equipped-list events that arrive while 已装备列表 is
 * still empty update nothing.
 */
using ExitGames.Client.Photon;
using Hope.Common.Code;
using MongoDB.Bson;
using Peppermint.DataBinding;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class 洪荒装备视图 : BaseViewModel<洪荒装备视图>
{
    /// <summary>
    /// Selects one of five equipment groups; its byte value is sent by 切换装备组 and read back from key
    /// 2 of the equipped-list reply into ActiveSlotId.
    /// </summary>
    public enum SlotTypeId : byte
    {
        背包1 = 0,
        背包2 = 1,
        背包3 = 2,
        背包4 = 3,
        背包5 = 4
    }

    /// <summary>
    /// Holds the ten slot properties below, added in OnStart. Handlers find a slot by its 分类, so
    /// each slot's category must stay fixed; Reset leaves 分类 untouched for that reason.
    /// </summary>
    List<ItemViewModel> 已装备列表 = new List<ItemViewModel>();
    /// <summary>
    /// Each slot starts as the placeholder "无" at level 0 in white, with only its category set.
    /// </summary>
    public ItemViewModel 武器 { get; set; } = new ItemViewModel() { 名字 = "无", 等级 = 0, 颜色 = Color.white, 分类 = HHItemEquipmentType.武器 };
    public ItemViewModel 项链 { get; set; } = new ItemViewModel() { 名字 = "无", 等级 = 0, 颜色 = Color.white, 分类 = HHItemEquipmentType.项链 };
    public ItemViewModel 头盔 { get; set; } = new ItemViewModel() { 名字 = "无", 等级 = 0, 颜色 = Color.white, 分类 = HHItemEquipmentType.头盔 };
    public ItemViewModel 护甲 { get; set; } = new ItemViewModel() { 名字 = "无", 等级 = 0, 颜色 = Color.white, 分类 = HHItemEquipmentType.护甲 };
    public ItemViewModel 护肩 { get; set; } = new ItemViewModel() { 名字 = "无", 等级 = 0, 颜色 = Color.white, 分类 = HHItemEquipmentType.护肩 };
    public ItemViewModel 护手 { get; set; } = new ItemViewModel() { 名字 = "无", 等级 = 0, 颜色 = Color.white, 分类 = HHItemEquipmentType.护手 };
    public ItemViewModel 戒指 { get; set; } = new ItemViewModel() { 名字 = "无", 等级 = 0, 颜色 = Color.white, 分类 = HHItemEquipmentType.戒指 };
    public ItemViewModel 腰带 { get; set; } = new ItemViewModel() { 名字 = "无", 等级 = 0, 颜色 = Color.white, 分类 = HHItemEquipmentType.腰带 };
    public ItemViewModel 护腿 { get; set; } = new ItemViewModel() { 名字 = "无", 等级 = 0, 颜色 = Color.white, 分类 = HHItemEquipmentType.护腿 };
    public ItemViewModel 鞋子 { get; set; } = new ItemViewModel() { 名字 = "无", 等级 = 0, 颜色 = Color.white, 分类 = HHItemEquipmentType.鞋子 };

    private int _levelIndex;
    private int _qualityIndex;
    private int _partIndex;
    private SlotTypeId _activeSlotId;

    /// <summary>
    /// 选中的下拉条目索引值
    /// </summary>
    public int LevelIndex
    {
        get => _levelIndex;
        set
        {
            // The comparison must run before SetProperty, because afterwards the field already
            // holds the new value. Only a real change sends a query, so assigning the same index
            // again sends nothing.
            var isChange = value != _levelIndex;
            SetProperty(ref _levelIndex, value);
            if (isChange == true)
            {
                查询数据();
            }
        }
    }

    /// <summary>
    /// 选中的下拉条目索引值
    /// </summary>
    public int QualityIndex
    {
        get => _qualityIndex;
        set
        {
            var isChange = value != _qualityIndex;
            SetProperty(ref _qualityIndex, value);
            if (isChange == true)
            {
                查询数据();
            }
        }
    }
    /// <summary>
    /// 选中的下拉条目索引值
    /// </summary>
    public int PartIndex
    {
        get => _partIndex;
        set
        {
            var isChange = value != _partIndex;
            SetProperty(ref _partIndex, value);
            if (isChange == true)
            {
                查询数据();
            }
        }
    }

    /// <summary>
    /// Set only from the equipped-list reply, not when a group button is pressed.
    /// </summary>
    public SlotTypeId ActiveSlotId { get => _activeSlotId; set => SetProperty(ref _activeSlotId, value); }
    public ObservableList<ItemViewModel> ItemList { get; } = new ObservableList<ItemViewModel>();

    private string[] _levelOptions;
    public string[] LevelOptions
    {
        get => _levelOptions;
        set => SetProperty(ref _levelOptions, value);
    }
    private string[] _qualityOptions;
    public string[] QualityOptions
    {
        get => _qualityOptions;
        set => SetProperty(ref _qualityOptions, value);
    }
    private string[] _partOptions;
    public string[] PartOptions
    {
        get => _partOptions;
        set => SetProperty(ref _partOptions, value);
    }


    private bool _isLock;
    /// <summary>
    /// Toggled by 仓库按钮 and sent as the fourth filter value in 查询数据.
    /// </summary>
    public bool IsLock
    {
        get => _isLock;
        set => SetProperty(ref _isLock, value);
    }

    private int _总页数;
    /// <summary>
    /// Comes from the server's unequipped-list reply and bounds 点击下一页; it is reset to 1 locally
    /// whenever the query changes shape.
    /// </summary>
    public int 总页数
    {
        get
        {
            return _总页数;
        }
        set
        {
            SetProperty(ref _总页数, value);
        }
    }
    private int _当前页;
    public int 当前页
    {
        get
        {
            return _当前页;
        }
        set
        {
            SetProperty(ref _当前页, value);
        }
    }

    private void OnEnable()
    {
        // Each of the seven codes is paired with the same handler in OnDisable, so removal matches
        // registration exactly.
        NetworkFactory.AddSubEventListener(SubEventCode.洪荒_装备_未装备列表, On洪荒_装备_未装备列表);
        NetworkFactory.AddSubEventListener(SubEventCode.洪荒_装备_已装备列表, On洪荒_装备_已装备列表);
        NetworkFactory.AddSubEventListener(SubEventCode.洪荒_装备_删除_未激活, On洪荒_装备_删除_未激活);
        NetworkFactory.AddSubEventListener(SubEventCode.洪荒_装备_删除_已激活, On洪荒_装备_删除_已激活);
        NetworkFactory.AddSubEventListener(SubEventCode.洪荒_装备_添加_已激活, On洪荒_装备_添加_已激活);
        NetworkFactory.AddSubEventListener(SubEventCode.洪荒_装备_添加_未激活, On洪荒_装备_添加_未激活);
        NetworkFactory.AddSubEventListener(SubEventCode.洪荒_装备_一键出售完成, On洪荒_装备_一键出售完成);
    }

    private void OnDisable()
    {
        NetworkFactory.RemoveSubEventListener(SubEventCode.洪荒_装备_未装备列表, On洪荒_装备_未装备列表);
        NetworkFactory.RemoveSubEventListener(SubEventCode.洪荒_装备_已装备列表, On洪荒_装备_已装备列表);
        NetworkFactory.RemoveSubEventListener(SubEventCode.洪荒_装备_删除_未激活, On洪荒_装备_删除_未激活);
        NetworkFactory.RemoveSubEventListener(SubEventCode.洪荒_装备_删除_已激活, On洪荒_装备_删除_已激活);
        NetworkFactory.RemoveSubEventListener(SubEventCode.洪荒_装备_添加_已激活, On洪荒_装备_添加_已激活);
        NetworkFactory.RemoveSubEventListener(SubEventCode.洪荒_装备_添加_未激活, On洪荒_装备_添加_未激活);
        NetworkFactory.RemoveSubEventListener(SubEventCode.洪荒_装备_一键出售完成, On洪荒_装备_一键出售完成);
    }

    private void On洪荒_装备_一键出售完成(EventData response)
    {
        // After a bulk sale the previous paging may no longer exist, so the view returns to page 1
        // and queries again.
        当前页 = 1;
        总页数 = 1;
        查询数据();
    }

    private void On洪荒_装备_添加_未激活(EventData response)
    {
        // The id is read only for the log; Update pulls its own keys from the full parameter
        // dictionary.
        response.Parameters.TryReadDic(0, out ObjectId id);
        Debug.LogFormat("On洪荒_装备_添加_未激活{0}", id);
        var item = new ItemViewModel();
        item.Update(response.Parameters.ToDic());
        ItemList.Add(item);
    }
    private void On洪荒_装备_添加_已激活(EventData response)
    {
        // The equipped slot is chosen by category from key 14; if no slot matches, the event is
        // ignored.
        response.Parameters.TryReadDic(14, out HHItemEquipmentType type);
        Debug.LogFormat("On洪荒_装备_添加_已激活{0}", type);
        var item = 已装备列表.FirstOrDefault(p => p.分类 == type);
        item?.Update(response.Parameters.ToDic());
    }

    private void On洪荒_装备_删除_未激活(EventData response)
    {
        response.Parameters.TryReadDic(1, out ObjectId itemId);
        Debug.LogFormat("On洪荒_装备_删除_未激活{0}", itemId);
        // Removal matches on the id under key 1, and nothing happens when no listed item has it.
        var item = ItemList.FirstOrDefault(p => p.Id == itemId);
        if (item != null)
        {
            ItemList.Remove(item);
        }
    }
    private void On洪荒_装备_删除_已激活(EventData response)
    {
        response.Parameters.TryReadDic(1, out ObjectId itemId);
        Debug.LogFormat("On洪荒_装备_删除_已激活{0}", itemId);
        var item = 已装备列表.FirstOrDefault(p => p.Id == itemId);
        // Reset clears the slot but keeps its category, so a later add event for that part can
        // refill it.
        item?.Reset();
    }
    protected override void OnStart()
    {
        已装备列表.Add(武器);
        已装备列表.Add(项链);
        已装备列表.Add(头盔);
        已装备列表.Add(护甲);
        已装备列表.Add(护肩);
        已装备列表.Add(护手);
        已装备列表.Add(戒指);
        已装备列表.Add(腰带);
        已装备列表.Add(护腿);
        已装备列表.Add(鞋子);
        // The fields already default to 0, so these assignments trigger no query; the first query
        // comes from OnShowStart.
        LevelIndex = 0;
        QualityIndex = 0;
        PartIndex = 0;

        // Index 0 of each option array is the "all" entry. The selected index itself, not the
        // text, is what 查询数据 sends; for example, LevelIndex 3 shows "30级" and is sent as byte 3.
        LevelOptions = new[] { "筛选等级--全部--", "10级", "20级", "30级", "40级", "50级", "60级", "70级", "80级", "90级", "100级", "110级", "120级", "130级", "140级", "150级", "160级", "170级", "180级", "190级", "200级", "210级", "220级", "230级", "240级", "250级", "260级", "270级", "280级", "290级", "300级" };
        QualityOptions = new[] { "筛选品质--全部--", QualityTypeCode.白色.ToString(), QualityTypeCode.绿色.ToString(), QualityTypeCode.蓝色.ToString(), QualityTypeCode.红色.ToString() };
        PartOptions = new[] { "筛选部位--全部--", HHItemEquipmentType.武器.ToString(), HHItemEquipmentType.项链.ToString(), HHItemEquipmentType.头盔.ToString(), HHItemEquipmentType.护甲.ToString(), HHItemEquipmentType.护肩.ToString(), HHItemEquipmentType.护手.ToString(), HHItemEquipmentType.戒指.ToString(), HHItemEquipmentType.腰带.ToString(), HHItemEquipmentType.护腿.ToString(), HHItemEquipmentType.鞋子.ToString() };
        总页数 = 1;
        当前页 = 1;
        上一页按钮 = new DelegateCommand(点击上一页);
        下一页按钮 = new DelegateCommand(点击下一页);
        仓库按钮 = new DelegateCommand(点击仓库按钮);
        一键出售白色按钮 = new DelegateCommand(点击一键出售白色按钮);
        一键出售绿色按钮 = new DelegateCommand(点击一键出售绿色按钮);
        一键出售蓝色按钮 = new DelegateCommand(点击一键出售蓝色按钮);
        一键出售红色按钮 = new DelegateCommand(点击一键出售红色按钮);
        // Each lambda passes a fixed group, so the five commands differ only in the byte sent.
        切换装备1 = new DelegateCommand(() => { 切换装备组(SlotTypeId.背包1); });
        切换装备2 = new DelegateCommand(() => { 切换装备组(SlotTypeId.背包2); });
        切换装备3 = new DelegateCommand(() => { 切换装备组(SlotTypeId.背包3); });
        切换装备4 = new DelegateCommand(() => { 切换装备组(SlotTypeId.背包4); });
        切换装备5 = new DelegateCommand(() => { 切换装备组(SlotTypeId.背包5); });
    }

    private void 切换装备组(SlotTypeId slotTypeId)
    {
        // The enum's underlying type is byte, so the cast sends the group number directly (背包3 →
        // 2).
        NetworkFactory.SendOperationEvent(OperationEventCode.洪荒_装备_切换, (byte)slotTypeId);
    }
    private ICommand _上一页按钮;
    private ICommand _下一页按钮;
    private ICommand _仓库按钮;
    private ICommand _切换装备1;
    private ICommand _切换装备2;
    private ICommand _切换装备3;
    private ICommand _切换装备4;
    private ICommand _切换装备5;
    private ICommand _一键出售白色按钮;
    private ICommand _一键出售绿色按钮;
    private ICommand _一键出售蓝色按钮;
    private ICommand _一键出售红色按钮;
    public ICommand 上一页按钮 { get => _上一页按钮; set => SetProperty(ref _上一页按钮, value); }
    public ICommand 下一页按钮 { get => _下一页按钮; set => SetProperty(ref _下一页按钮, value); }
    public ICommand 仓库按钮 { get => _仓库按钮; set => SetProperty(ref _仓库按钮, value); }
    public ICommand 切换装备1 { get => _切换装备1; set => SetProperty(ref _切换装备1, value); }
    public ICommand 切换装备2 { get => _切换装备2; set => SetProperty(ref _切换装备2, value); }
    public ICommand 切换装备3 { get => _切换装备3; set => SetProperty(ref _切换装备3, value); }
    public ICommand 切换装备4 { get => _切换装备4; set => SetProperty(ref _切换装备4, value); }
    public ICommand 切换装备5 { get => _切换装备5; set => SetProperty(ref _切换装备5, value); }
    public ICommand 一键出售白色按钮 { get => _一键出售白色按钮; set => SetProperty(ref _一键出售白色按钮, value); }
    public ICommand 一键出售绿色按钮 { get => _一键出售绿色按钮; set => SetProperty(ref _一键出售绿色按钮, value); }
    public ICommand 一键出售蓝色按钮 { get => _一键出售蓝色按钮; set => SetProperty(ref _一键出售蓝色按钮, value); }
    public ICommand 一键出售红色按钮 { get => _一键出售红色按钮; set => SetProperty(ref _一键出售红色按钮, value); }
    private void 点击一键出售白色按钮()
    {
        // The byte is the quality to sell, in the same order as QualityOptions after its "all" entry.
        NetworkFactory.SendOperationEvent(OperationEventCode.洪荒_装备_一键出售, (byte)QualityTypeCode.白色);
    }
    private void 点击一键出售绿色按钮()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.洪荒_装备_一键出售, (byte)QualityTypeCode.绿色);
    }
    private void 点击一键出售蓝色按钮()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.洪荒_装备_一键出售, (byte)QualityTypeCode.蓝色);
    }
    private void 点击一键出售红色按钮()
    {
        NetworkFactory.SendOperationEvent(OperationEventCode.洪荒_装备_一键出售, (byte)QualityTypeCode.红色);
    }
    private void 点击仓库按钮()
    {
        // Switching between locked and unlocked items changes the result set, so paging restarts
        // at page 1 before the query.
        IsLock = !IsLock;
        总页数 = 1;
        当前页 = 1;
        查询数据();
    }

    private void 点击下一页()
    {
        // For example, on page 3 of 3 this shows the message and sends nothing. On page 2 of 3 it
        // advances to 3 and queries; the reply then confirms both counters.
        if (当前页 >= 总页数)
        {
            新版冒泡消息控制器.AddMessage("后面没有数据了");
            return;
        }
        当前页++;
        查询数据();
    }
    private void 点击上一页()
    {
        // Pages start at 1, so page 1 is the lower bound.
        if (当前页 <= 1)
        {
            新版冒泡消息控制器.AddMessage("前面没有数据了");
            return;
        }
        当前页--;
        查询数据();
    }
    void On洪荒_装备_已装备列表(EventData response)
    {
        // Every slot is reset first, so any slot missing from the reply shows "无" instead of stale
        // data.
        foreach (var item in 已装备列表)
        {
            item.Reset();
        }
        // Key 1 holds the list of equipped items. The foreach casts each element to
        // Dictionary<byte, object> and throws if an element is another type.
        if (response.Parameters.TryReadDic(1, out IList li))
        {
            foreach (Dictionary<byte, object> item in li)
            {
                item.TryReadDic(14, out HHItemEquipmentType equipmentType);
                var slot = 已装备列表.FirstOrDefault(p => p.分类 == equipmentType);
                slot?.Update(item);
            }
        }
        // Key 2 carries the active equipment group.
        response.Parameters.TryReadDic(2, out SlotTypeId slotType);
        ActiveSlotId = slotType;
        Debug.LogFormat("On洪荒_装备_已装备列表:" + li?.Count + "," + ActiveSlotId);
    }
    void On洪荒_装备_未装备列表(EventData response)
    {
        // The reply replaces the whole page rather than appending to it.
        ItemList.Clear();
        if (response.Parameters.TryReadDic(1, out IList li))
        {
            foreach (Dictionary<byte, object> item in li)
            {
                item.TryReadDic(0, out ObjectId itemId);
                item.TryReadDic(13, out bool 是否锁定);
                item.TryReadDic(14, out HHItemEquipmentType equipmentType);
                item.TryReadDic(38, out IList 额外词条列表);
                var vm = new ItemViewModel();
                if (额外词条列表.Count > 0)
                {
                    vm.是否稀有 = true;
                }
                else {
                    vm.是否稀有 = false;
                }
                vm.Update(item);
                ItemList.Add(vm);
            }
        }
        // The server's page values overwrite the local ones, so the counters follow what was
        // actually returned.
        response.Parameters.TryReadDic(2, out int page);
        response.Parameters.TryReadDic(3, out int totalPage);
        当前页 = page;
        总页数 = totalPage;
    }
    public override void OnShowStart()
    {
        // The switch operation is sent without a group byte, and then the unequipped list for the
        // current filters is requested.
        NetworkFactory.SendOperationEvent(OperationEventCode.洪荒_装备_切换);
        查询数据();
    }
    void 查询数据()
    {
        Debug.LogFormat("查询数据:{0},{1},{2},{3},{4}", LevelIndex, QualityIndex, PartIndex, IsLock, 当前页);
        // Each filter index is cast to byte. The largest index is 30 (LevelOptions has 31
        // entries), so every value fits.
        NetworkFactory.SendOperationEvent(OperationEventCode.洪荒_装备_未装备查询, (byte)LevelIndex, (byte)QualityIndex, (byte)PartIndex, IsLock, 当前页);
    }
    /// <summary>
    /// Bindable state for one item, used both for the equipped slots and for the rows of ItemList;
    /// its command sends a click for the item's id.
    /// </summary>
    public class ItemViewModel : BindableObject
    {
        public ItemViewModel()
        {
            按钮 = new DelegateCommand(点击按钮);
        }
        public void Reset()
        {
            // Returns the item to the empty placeholder state. Id becomes ObjectId.Empty, which
            // 点击按钮 treats as "nothing equipped".
            Id = ObjectId.Empty;
            名字 = "无";
            等级 = 0;
            颜色 = Color.white;
            品质 = QualityTypeCode.白色;
            是否稀有 = false;
        }
        public ObjectId Id;
        private Color _颜色;
        private bool _是否稀有;
        private HHItemEquipmentType _分类;

        /// <summary>
        /// Overwrites id, name, category, level and quality from their keys, derives the colour
        /// from the quality through GameUtils.ToQualityColor, and marks the item rare when the list
        /// under key 38 has any entry.
        /// </summary>
        public void Update(Dictionary<byte, object> dic)
        {
            dic.TryReadDic(0, out ObjectId id);
            dic.TryReadDic(3, out string name);
            dic.TryReadDic(14, out HHItemEquipmentType type);
            dic.TryReadDic(4, out int level);
            dic.TryReadDic(7, out QualityTypeCode quality);
            dic.TryReadDic(38, out IList 额外词条列表);
            this.Id = id;
            this.名字 = name;
            this.品质 = quality;
            this.等级 = level;
            this.颜色 = GameUtils.ToQualityColor(quality);
            this.分类 = type;
            if (额外词条列表.Count > 0)
            {
                是否稀有 = true;
            }
            else
            {
                是否稀有 = false;
            }
        }
        private void 点击按钮()
        {
            // The connection is checked before the id, so a disconnected client sees the network
            // status and reconnect count even on an empty slot.
            if (NetworkFactory.StatusCode != ClientDefineStatusCode.Connected)
            {
                小提示视图.ShowMessage(string.Format("网络状态异常：{0},{1}", NetworkFactory.StatusCode, 网络重连视图.AutoConnectAmount));
                return;
            }
            // An empty slot sends nothing and shows a hint instead.
            if (Id == ObjectId.Empty)
            {
                小提示视图.ShowMessage("该部位还未装备");
                return;
            }
            // Only the item id goes to the server; what the click does is decided there.
            NetworkFactory.SendOperationEvent(OperationEventCode.洪荒_装备_点击, Id);
        }

        public Color 颜色 { get => _颜色; set => SetProperty(ref _颜色, value); }
        public bool 是否稀有 { get => _是否稀有; set => SetProperty(ref _是否稀有, value); }
        public HHItemEquipmentType 分类 { get => _分类; set => SetProperty(ref _分类, value); }


        String _名字;
        public String 名字 { get { return _名字; } set { SetProperty(ref _名字, value); } }
        private int _等级;
        public int 等级 { get => _等级; set => SetProperty(ref _等级, value); }

        private int _拥有数量;
        public int 拥有数量 { get => _拥有数量; set => SetProperty(ref _拥有数量, value); }
        private int _升级需要数量;
        public int 升级需要数量 { get => _升级需要数量; set => SetProperty(ref _升级需要数量, value); }
        private QualityTypeCode _品质;
        public QualityTypeCode 品质 { get => _品质; set => SetProperty(ref _品质, value); }
        private ICommand _按钮;
        public ICommand 按钮 { get => _按钮; set => SetProperty(ref _按钮, value); }
    }
}
