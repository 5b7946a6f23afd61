/*
 * Checks that 礼包码兑换 sends the code from its TMP_InputField with 兑换礼包, and that 清空内容 empties both
 * input fields.
 */
using Hope.Common.Code;
using TMPro;
using UnityEngine.UI;
using Xunit;

public class 礼包码兑换Tests : World
{
    public 礼包码兑换Tests() : base("buttons.json") { }

    [Fact]
    public void RedeemSendsTheTmpCodeAndClearEmptiesBothFields()
    {
        var input = Add<InputField>(i => i.text = "OLD");
        var tmp = Add<TMP_InputField>(i => i.text = "VIP888");
        var redeem = Add<礼包码兑换>(r => { r._Input = input; r._TMPInput = tmp; });
        redeem.兑换礼包();
        Assert.Equal(OperationEventCode.Get星座游戏_通用_兑换礼包, Sent[^1].code);
        // The InputField still holds "OLD", but only the TMP field's "VIP888" is sent.
        Assert.Equal(new object[] { "VIP888" }, Sent[^1].args);

        redeem.清空内容();
        Assert.Equal("", input.text);
        Assert.Equal("", tmp.text);
    }
}
