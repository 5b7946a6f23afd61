/*
 * Tests 西游法宝详情视图. The 洪荒_法宝详情 event fills id, name, level, colour, costs, equipped flag and
 * attributes, then shows the 详情页/法宝详情 view. Its three buttons each send the item id and hide the
 * view.
 */
using System.Collections.Generic;
using System.Linq;
using Hope.Common.Code;
using MongoDB.Bson;
using UnityEngine;
using Xunit;

public class 西游法宝详情视图Tests : World
{
    [Fact]
    public void DetailEventFillsAndShowsThePanelWhoseButtonsSendTheId()
    {
        View("详情页", "法宝详情");
        var view = Add<西游法宝详情视图>();
        Frames();
        var id = ObjectId.GenerateNewId();
        var attributes = new List<object> { Dic((1, "攻击"), (2, "+10")) };
        Push(SubEventCode.洪荒_法宝详情, (0, id.ToString()), (3, "金箍棒"), (2, "兵器"), (4, 9), (13, true), (7, (byte)4), (22, 100), (24, 5), (9, attributes));
        // The second push omits keys 4 and 13, and the view is expected to show level 0 and not
        // equipped. Each push therefore replaces the earlier values rather than merging with them.
        Push(SubEventCode.洪荒_法宝详情, (0, id.ToString()), (3, "金箍棒"), (7, (byte)4), (22, 100), (24, 5), (9, attributes));
        // Quality byte 4 at key 7 maps to Color.red, and keys 22 and 24 are the two costs.
        Assert.Equal((id, "金箍棒", 0, Color.red, 100, 5), (view.Id, view.名字, view.等级, view.颜色, view.消耗元宝, view.消耗补天));
        Assert.False(view.是否已装备);
        Assert.Equal(("攻击", "+10"), (view.属性列表.Single().Name, view.属性列表[0].GainValue));
        Assert.EndsWith("UIView 详情页/法宝详情: show\n", Output);

        view.升级按钮.Execute();
        view.重置按钮.Execute();
        view.装备按钮.Execute();
        // The reset button sends raw code 9079 between the upgrade and equip codes, each with the
        // id as an ObjectId.
        Assert.Equal(new[] { (short)OperationEventCode.Get星座游戏_装备_强化法宝, (short)9079, (short)OperationEventCode.Get星座游戏_装备_装备法宝 }, Sent.Select(s => (short)s.code));
        Assert.All(Sent, s => Assert.Equal(id, s.args.Single()));
        Assert.Contains("UIView 详情页/法宝详情: hide", Output);
    }
}
