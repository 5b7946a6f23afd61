/*
 * Checks that showing 星座_天梯赛视图 sends 天梯赛_请求数据, and that the 天梯赛_我的排名 reply fills the name, rank
 * text and score from keys 2, 6 and 7.
 */
using Hope.Common.Code;
using Xunit;

public class 星座_天梯赛视图Tests : World
{
    [Fact]
    public void ShowRequestsTheLadderAndMyRankFillsIt()
    {
        var view = Add<星座_天梯赛视图>();
        Frames();
        view.OnShowStart();
        Assert.Equal(OperationEventCode.天梯赛_请求数据, Sent[^1].code);

        Push(SubEventCode.天梯赛_我的排名, (2, "张三"), (6, (byte)3), (7, 1200));
        Assert.Equal("第3名", view.我的名次);
        Assert.Equal("张三", view.我的名字);
        Assert.Equal(1200, view.我的分数);
    }

    [Fact]
    public void RankAboveHundredIsUnranked()
    {
        var view = Add<星座_天梯赛视图>();
        // Key 6 is a byte rank: 3 becomes "第3名", while 120 becomes "未上榜".
        Push(SubEventCode.天梯赛_我的排名, (6, (byte)120));
        Assert.Equal("未上榜", view.我的名次);
    }
}
