// Stand-in for DOTween (only the types the game scripts declare).
namespace DG.Tweening
{
    internal static class TweeningNamespace
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct StringOptions
    {
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> where TPlugOptions : struct
    {
    }
}
