using Doozy.Runtime.UIManager.Containers;
using UnityEngine;

/// <summary>
/// The portal that lists and launches the games.
/// </summary>
public class Game0 : MonoBehaviour
{
    public static Game0 Instance;
    public static string AddressableLevelName;
    // On wherever the portal runs: its 加载场景 checks login and consent before a game loads.
    public static bool 启用集群 = false;

    public UIView 登录面板;

    void Awake()
    {
        Instance = this;
        启用集群 = true;
    }

    public void 打开登录面板()
    {
        登录面板.Show();
    }

    public void OnUserLoginSuccess()
    {
        登录面板.Hide();
    }
}
