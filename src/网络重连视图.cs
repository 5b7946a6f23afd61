/// <summary>
/// The reconnect screen; AutoConnectAmount counts the automatic reconnects.
/// </summary>
public class 网络重连视图 : BaseViewModel<网络重连视图>
{
    public static int AutoConnectAmount;
}
