/*
 * Forwards calls from the scripts to the Android activity through an AndroidJavaObject made when
 * the component wakes. It also takes the phone's badge answer back into the login view's red-dot
 * flag. The static fields hold settings other scripts read, such as the web API host
 * NetworkFactory prefixes to its paths.
 */
using UnityEngine;

/// <summary>
/// The bridge to the Android activity: each call is forwarded with its arguments.
/// </summary>
public class JavaManager : MonoBehaviour
{
    public static JavaManager Instance;

    public static int VersionCode;
    public static string ChannelType = "";
    public static string ApiHost = "http://www.dalravan.com";

    AndroidJavaObject activity;

    void Awake()
    {
        Instance = this;
        activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
    }

    public void ThirdLogin(string type)
    {
        activity.Call("ThirdLogin", type);
    }

    public void GetBadgeDetails()
    {
        activity.Call("GetBadgeDetails");
    }

    /// <summary>
    /// The phone's answer to GetBadgeDetails: the number of unread notices.
    /// </summary>
    public void OnBadgeDetails(string unread)
    {
        // A text that is not a number leaves count at 0, which clears the red dot; 游戏登录视图 must
        // already have woken, as its Instance is read directly.
        int.TryParse(unread, out int count);
        游戏登录视图.Instance.显示公告红点 = count > 0;
    }

    public void TapBillboardOpenPanel()
    {
        activity.Call("TapBillboardOpenPanel");
    }

    public void ShowToast(string message, int duration)
    {
        activity.Call("ShowToast", message, duration);
    }

    public void SendEventRegister(string method)
    {
        activity.Call("SendEventRegister", method);
    }

    public void FCM(string name, string userId)
    {
        activity.Call("FCM", name, userId);
    }

    public void Logout()
    {
        activity.Call("Logout");
    }

    public void UpdateOtherApp(string appId, string appUrl)
    {
        activity.Call("UpdateOtherApp", appId, appUrl);
    }
}
