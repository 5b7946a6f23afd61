/*
 * Checks that clicking a 购买商品 button with GoodId 7 sends 商城_购买商品 with arguments 7, 1 and byte 0.
 */
using Doozy.Runtime.UIManager.Components;
using Hope.Common.Code;
using Xunit;

public class 购买商品Tests : World
{
    public 购买商品Tests() : base("buttons.json") { }

    [Fact]
    public void ClickBuysTheGood()
    {
        var button = Add<购买商品>(b => b.GoodId = 7);
        button.GetComponent<UIButton>().Click();
        Assert.Equal(OperationEventCode.商城_购买商品, Sent[^1].code);
        Assert.Equal(new object[] { 7, 1, (byte)0 }, Sent[^1].args);
    }
}
