/*
 * Pushes a 洪荒_种族详情 sub-event into 西游种族详情视图, checks the filled fields and that the 详情页/种族详情 view
 * shows, then checks that both buttons send the id and the view ends up hidden.
 */
using System.Collections.Generic;
using System.Linq;
using Hope.Common.Code;
using MongoDB.Bson;
using UnityEngine;
using Xunit;

public class 西游种族详情视图Tests : World
{
    [Fact]
    public void DetailEventFillsAndShowsThePanelWhoseButtonsSendTheId()
    {
        View("详情页", "种族详情");
        var view = Add<西游种族详情视图>();
        Frames();
        var id = ObjectId.GenerateNewId();
        // Tuple keys are parameter codes; the test expects byte 3 under key 7 to give Color.blue,
        // and key 1 of each list entry to become Name.
        Push(SubEventCode.洪荒_种族详情, (0, id), (3, "龙族"), (4, 3), (13, true), (7, (byte)3), (19, 40), (9, new List<object> { Dic((1, "气血"), (2, "+50")) }));
        Assert.Equal((id, "龙族", 3, Color.blue, 40), (view.Id, view.名字, view.等级, view.颜色, view.消耗));
        Assert.True(view.是否已装备);
        Assert.Equal("气血", view.属性列表.Single().Name);
        Assert.Contains("UIView 详情页/种族详情: show", Output);

        view.重置按钮.Execute();
        view.卸下按钮.Execute();
        Assert.Equal(new[] { (short)9080, (short)OperationEventCode.Get星座游戏_装备_卸下种族 }, Sent.Select(s => (short)s.code));
        Assert.All(Sent, s => Assert.Equal(id, s.args.Single()));
        Assert.Contains("UIView 详情页/种族详情: hide", Output);
    }
}
