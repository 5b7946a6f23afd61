/// <summary>
/// The four tabs of the bottom button bar.
/// </summary>
public enum PageTab
{
    页面1,
    页面2,
    页面3,
    页面4,
}
