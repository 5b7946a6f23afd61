/*
 * Tests 洪荒装备视图, which queries unequipped pieces page by page. The query sends level, quality and
 * part filter indices, a store flag and a page number. Pushed events fill, add to and remove from
 * the worn slots and the bag list. Paging guards both ends with a bubble message, and bulk sell is
 * followed by a fresh query from page one. Slot clicks need a connection and an equipped piece.
 */
using System.Collections.Generic;
using System.Linq;
using Hope.Common.Code;
using MongoDB.Bson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class 洪荒装备视图Tests : World
{
    /// <summary>
    /// Adds the view and runs one frame so its start-up has completed before a test acts.
    /// </summary>
    static 洪荒装备视图 Start()
    {
        var view = Add<洪荒装备视图>();
        Frames();
        return view;
    }

    /// <summary>
    /// Builds a piece dictionary: key 0 id, 3 name, 4 level 30, 7 quality byte 2, 14 the
    /// HHItemEquipmentType part as a byte, and 38 the affix list.
    /// </summary>
    static Dictionary<byte, object> Piece(string id, string name, HHItemEquipmentType part, params object[] affixes)
    {
        return Dic((0, id), (3, name), (4, 30), (7, (byte)2), (14, (byte)part), (38, affixes.ToList()));
    }

    [Fact]
    public void ShowQueriesAndTheReplyFillsThePage()
    {
        var view = Start();
        view.OnShowStart();
        Assert.Equal(OperationEventCode.洪荒_装备_切换, Sent[0].code);
        Assert.Empty(Sent[0].args);
        Assert.Equal(OperationEventCode.洪荒_装备_未装备查询, Sent[1].code);
        // The query args are level, quality and part indices as bytes, the store flag, and the
        // page, so the default query asks for page 1 with no filters.
        Assert.Equal(new object[] { (byte)0, (byte)0, (byte)0, false, 1 }, Sent[1].args);

        var id = ObjectId.GenerateNewId().ToString();
        // Reply key 2 is the current page and key 3 the total pages. Both pieces share one id, so
        // the list does not deduplicate by id.
        Push(SubEventCode.洪荒_装备_未装备列表, (1, new List<object> { Piece(id, "青锋剑", HHItemEquipmentType.武器, "暴击"), Piece(id, "布鞋", HHItemEquipmentType.鞋子) }), (2, 2), (3, 5));
        Assert.Equal(new[] { "青锋剑", "布鞋" }, view.ItemList.Select(i => i.名字));
        // A piece with at least one affix is rare, and one with none is not.
        Assert.Equal(new[] { true, false }, view.ItemList.Select(i => i.是否稀有));
        // Quality byte 2 maps to Color.green and QualityTypeCode.绿色.
        Assert.Equal((30, Color.green, QualityTypeCode.绿色), (view.ItemList[0].等级, view.ItemList[0].颜色, view.ItemList[0].品质));
        Assert.Equal((2, 5), (view.当前页, view.总页数));
    }

    [Fact]
    public void PagingPastEitherEndShowsABubbleAndWithinSendsTheNextPage()
    {
        var prefab = new GameObject("MessagePopItem").AddComponent<MessagePopItem>();
        prefab.MyText = prefab.gameObject.AddComponent<Text>();
        Add<新版冒泡消息控制器>(c => { c.PrefabItem = prefab; c.速率 = 0.1f; });
        var view = Start();
        view.下一页按钮.Execute();
        view.上一页按钮.Execute();
        // Before any list reply, next and previous both fall off an end. Each shows a bubble
        // instead of sending, and five frames at 速率 0.1 let both bubbles appear.
        Frames(5);
        Assert.Contains("Text MessagePopItem(Clone): 后面没有数据了", Output);
        Assert.Contains("Text MessagePopItem(Clone): 前面没有数据了", Output);
        Assert.Empty(Sent);

        // With page 1 of 2, next asks for page 2, and previous, from the page just requested, asks
        // for page 1 again.
        Push(SubEventCode.洪荒_装备_未装备列表, (2, 1), (3, 2));
        view.下一页按钮.Execute();
        Assert.Equal(2, Sent[^1].args[4]);
        view.上一页按钮.Execute();
        Assert.Equal(1, Sent[^1].args[4]);
    }

    [Fact]
    public void OnlyAChangedFilterSendsAQuery()
    {
        var view = Start();
        view.LevelIndex = 3;
        view.LevelIndex = 3;
        view.QualityIndex = 2;
        view.QualityIndex = 2;
        view.PartIndex = 5;
        view.PartIndex = 5;
        // Setting an index to the value it already holds sends nothing, so six assignments produce
        // three queries.
        Assert.Equal(3, Sent.Count);
        Assert.All(Sent, s => Assert.Equal(OperationEventCode.洪荒_装备_未装备查询, s.code));
        // The last query carries all three changed filters, so each filter is kept on the view
        // rather than reset per query.
        Assert.Equal(new object[] { (byte)3, (byte)2, (byte)5, false, 1 }, Sent[2].args);
    }

    [Fact]
    public void BulkSellSendsTheQualityAndItsCompletionRequeriesPageOne()
    {
        var view = Start();
        view.一键出售白色按钮.Execute();
        view.一键出售绿色按钮.Execute();
        view.一键出售蓝色按钮.Execute();
        view.一键出售红色按钮.Execute();
        // The white, green, blue and red bulk-sell buttons send quality bytes 1 to 4.
        Assert.Equal(new object[] { (byte)1, (byte)2, (byte)3, (byte)4 }, Sent.Select(s => s.args.Single()));
        Assert.All(Sent, s => Assert.Equal(OperationEventCode.洪荒_装备_一键出售, s.code));

        Push(SubEventCode.洪荒_装备_未装备列表, (2, 3), (3, 4));
        Push(SubEventCode.洪荒_装备_一键出售完成);
        // The completion event requeries page 1 and resets the page state from 3/4 to 1/1.
        Assert.Equal((OperationEventCode.洪荒_装备_未装备查询, 1), (Sent[^1].code, Sent[^1].args[4]));
        Assert.Equal((1, 1), (view.当前页, view.总页数));
    }

    [Fact]
    public void WornSlotClickSendsItsIdUntilTheServerRemovesIt()
    {
        var view = Start();
        view.武器.按钮.Execute();
        // While not connected, clicking a slot only shows a network-state prompt.
        Assert.StartsWith("网络状态异常", Prompt);

        NetworkFactory.StatusCode = ClientDefineStatusCode.Connected;
        view.武器.按钮.Execute();
        // An empty slot shows "该部位还未装备" and sends nothing.
        Assert.Equal("该部位还未装备", Prompt);
        Assert.Empty(Sent);

        var id = ObjectId.GenerateNewId();
        Push(SubEventCode.洪荒_装备_已装备列表, (1, new List<object> { Piece(id.ToString(), "青锋剑", HHItemEquipmentType.武器) }), (2, (byte)2));
        Assert.Equal("青锋剑", view.武器.名字);
        Assert.Equal("无", view.项链.名字);
        // Key 2 of the worn list, byte 2, selects the active slot 背包3. Slots absent from the list
        // keep "无".
        Assert.Equal(洪荒装备视图.SlotTypeId.背包3, view.ActiveSlotId);
        view.武器.按钮.Execute();
        Assert.Equal(OperationEventCode.洪荒_装备_点击, Sent.Single().code);
        // The slot click sends the piece id parsed back into an ObjectId.
        Assert.Equal(id, Sent[0].args.Single());

        Push(SubEventCode.洪荒_装备_删除_已激活, (1, id.ToString()));
        // Removing an active piece resets the slot to "无", ObjectId.Empty and Color.white, but
        // keeps its part type.
        Assert.Equal(("无", ObjectId.Empty, HHItemEquipmentType.武器, Color.white), (view.武器.名字, view.武器.Id, view.武器.分类, view.武器.颜色));
        view.武器.按钮.Execute();
        Assert.Equal("该部位还未装备", Prompt);
        Assert.Single(Sent);
    }

    [Fact]
    public void StoreToggleRequeriesFromPageOneAndSetSwitchSendsItsIndex()
    {
        var view = Start();
        Push(SubEventCode.洪荒_装备_未装备列表, (2, 3), (3, 4));
        view.仓库按钮.Execute();
        Assert.True(view.IsLock);
        // The store button sets IsLock, queries with the store flag true from page 1, and resets
        // the page state to 1/1.
        Assert.Equal(new object[] { (byte)0, (byte)0, (byte)0, true, 1 }, Sent.Single().args);
        Assert.Equal((1, 1), (view.当前页, view.总页数));
        view.切换装备4.Execute();
        // 切换装备4 sends byte 3, so the set index is zero-based.
        Assert.Equal((OperationEventCode.洪荒_装备_切换, (byte)3), (Sent[^1].code, Sent[^1].args.Single()));
    }

    [Fact]
    public void PushedPiecesJoinAndLeaveTheLists()
    {
        var view = Start();
        var id = ObjectId.GenerateNewId().ToString();
        // The piece dictionary is spread into key/value pairs, because Push takes pairs rather
        // than a dictionary.
        Push(SubEventCode.洪荒_装备_添加_未激活, Piece(id, "布鞋", HHItemEquipmentType.鞋子).Select(p => (p.Key, p.Value)).ToArray());
        Assert.Equal("布鞋", view.ItemList.Single().名字);
        Push(SubEventCode.洪荒_装备_删除_未激活, (1, id));
        Assert.Empty(view.ItemList);
        Push(SubEventCode.洪荒_装备_添加_已激活, Piece(id, "战靴", HHItemEquipmentType.鞋子).Select(p => (p.Key, p.Value)).ToArray());
        // An added active piece fills only the slot of its part, and the others stay "无".
        Assert.Equal(("战靴", "无"), (view.鞋子.名字, view.武器.名字));
    }
}
