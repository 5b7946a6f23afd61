/*
 * Shows one shared detail panel with text and an optional download button. The static Show writes
 * into whichever instance ran Awake last. Pressing the button passes the stored AppId and AppUrl
 * to JavaManager.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

public class 游戏详情页 : MonoBehaviour
{
    public static 游戏详情页 Instance;


    public GameObject Panel;
    public Text ContentText;


    public GameObject DownloadButton;
    public Text DownloadLabelText;

    public string AppId;
    public string AppUrl;

    private TweenerCore<string, string, StringOptions> _tweenerCore;


    void Awake()
    {
        // The last Awake wins; calling Show before any Awake throws a NullReferenceException.
        Instance = this;
    }


    public static void Show(string content,string downloadLabel,bool showForwardButton, string appId,string appUrl, float speed = 10)
    {
        Instance.ContentText.text = content;
        Instance.DownloadLabelText.text = downloadLabel;

        Instance.AppId = appId;
        Instance.AppUrl = appUrl;

        Instance.Panel.SetActive(true);


        // Used only in the log below; 50 characters at speed 10 give 5.
        var second = content.Length / speed;
        Debug.Log($"length={content.Length},speed={speed},second={second}");
        if (showForwardButton)
        {
            Instance.DownloadButton.SetActive(true);
        }
        else
        {
            Instance.DownloadButton.SetActive(false);
        }
    }

    public void Hide()
    {
        Instance.Panel.SetActive(false);
    }


    /// <summary>
    /// Uses the values saved by the latest Show call.
    /// </summary>
    public void 点击跳转按钮()
    {
        Debug.LogFormat("appid="+AppId+",appUrl="+AppUrl);
        JavaManager.Instance.UpdateOtherApp(AppId,AppUrl);
    }

}
