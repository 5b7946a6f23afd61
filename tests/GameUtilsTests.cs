/*
 * Checks that TryReadDic converts server dictionary values into the requested out types, such as a
 * byte into an enum, a string into an ObjectId and a long into a byte, and that a missing key
 * gives false and a default.
 */
using Hope.Common.Code;
using MongoDB.Bson;
using Xunit;

public class GameUtilsTests : World
{
    public GameUtilsTests() : base("buttons.json") { }

    [Fact]
    public void TryReadDicConvertsServerValues()
    {
        var id = ObjectId.GenerateNewId();
        var dic = Dic((1, (byte)3), (2, id.ToString()), (3, 200L));
        Assert.True(dic.TryReadDic(1, out QualityTypeCode quality));
        Assert.Equal(QualityTypeCode.蓝色, quality);
        Assert.True(dic.TryReadDic(2, out ObjectId read));
        Assert.Equal(id, read);
        Assert.True(dic.TryReadDic(3, out byte small));
        Assert.Equal(200, small);
        Assert.False(dic.TryReadDic(4, out int absent));
        Assert.Equal(0, absent);
    }
}
