using UnityEngine;

/// <summary>
/// One game's settings, set in its scene, and the logged-in player's state.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public int GameId;
    public string ProdServerApi;
    public string TestServerUrl;
    public bool 开发模式;

    public static int UserId => PlayerPrefs.GetInt("UserId");
    public static int PlayerId;
    public static int AssetNumber;
    public static bool GameStarted;

    void Awake()
    {
        Instance = this;
    }
}
