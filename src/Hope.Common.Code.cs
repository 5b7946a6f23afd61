// The game's shared codes: operations the client sends, events the server pushes, and the enums
// the scripts read from them.
namespace Hope.Common.Code
{
    /// <summary>
    /// Sent as a short in parameter 0 by NetworkFactory.SendOperationEvent and read back by
    /// Program.Describe. Only the first member has a value, so each next one counts up from 1 and
    /// 修真_修炼 is 11. Inserting or reordering members shifts every later number.
    /// </summary>
    public enum OperationEventCode : short
    {
        Get星座游戏_修炼_收获 = 1,
        Get星座游戏_修炼_渡劫,
        Get星座游戏_修炼_退出修炼,
        Get星座游戏_装备_卸下法宝,
        Get星座游戏_装备_卸下种族,
        Get星座游戏_装备_强化法宝,
        Get星座游戏_装备_强化种族,
        Get星座游戏_装备_装备法宝,
        Get星座游戏_装备_装备种族,
        Get星座游戏_通用_兑换礼包,
        修真_修炼,
        修真_修炼_加速查询,
        修真_修炼_单次_请求,
        修真_修炼_渡劫,
        修真_修炼_请求数据,
        修真_修炼_隐藏界面,
        修真_灵根_升级,
        商城_购买商品,
        天梯赛_开始挑战,
        天梯赛_请求数据,
        天梯赛_购买次数,
        天梯赛_领取奖励,
        家园界面展开,
        无限氪金_功能列表,
        无限氪金_升级功能,
        无限氪金_首页初始化,
        洪荒_装备_一键出售,
        洪荒_装备_切换,
        洪荒_装备_未装备查询,
        洪荒_装备_点击,
        稻田_一键收取,
        稻田_初始化,
        稻田_升级阵,
        稻田_扩充地块,
        稻田_收取,
        稻田_种子列表,
        稻田_种植,
        聚灵阵升级,
    }

    /// <summary>
    /// OnEvent casts the event's byte code to this type to pick listeners, and the console's event
    /// command parses it by name; 天梯赛_天梯排行, for example, is 4.
    /// </summary>
    public enum SubEventCode : byte
    {
        修真_修炼_初始化 = 1,
        修真_修炼_加速查询,
        修真_灵根_初始化,
        天梯赛_天梯排行,
        天梯赛_我的排名,
        强制打开公告,
        无限氪金_世界功能列表,
        无限氪金_首页初始化,
        星座_稻田_初始化,
        星座_稻田_种子列表,
        洪荒_人物信息,
        洪荒_法宝详情,
        洪荒_种族详情,
        洪荒_装备_一键出售完成,
        洪荒_装备_删除_已激活,
        洪荒_装备_删除_未激活,
        洪荒_装备_已装备列表,
        洪荒_装备_未装备列表,
        洪荒_装备_添加_已激活,
        洪荒_装备_添加_未激活,
        红点_启用,
        排行榜_战力榜,
    }

    /// <summary>
    /// ToQualityColor maps 绿色, 蓝色 and 红色, while 白色 takes the default white. A raw number read with
    /// TryReadDic becomes a member through Enum.ToObject, so 3 is 蓝色.
    /// </summary>
    public enum QualityTypeCode : byte
    {
        白色 = 1,
        绿色,
        蓝色,
        红色,
    }

    public enum HHItemEquipmentType : byte
    {
        武器 = 1,
        项链,
        头盔,
        护甲,
        护肩,
        护手,
        戒指,
        腰带,
        护腿,
        鞋子,
    }

    public enum 五行属性 : byte
    {
        金属性 = 1,
        木属性,
        水属性,
        火属性,
        土属性,
    }

    public enum 境界类型
    {
        炼气 = 1,
        筑基,
        金丹,
        元婴,
        化神,
        炼虚,
        合体,
        大乘,
        渡劫,
    }

    public enum ClientDefineStatusCode
    {
        Disconnected,
        Connecting,
        Connected,
    }
}
