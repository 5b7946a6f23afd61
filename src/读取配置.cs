/*
 * Attached to a Doozy UIButton, this loads a configuration by Id from a web endpoint on click and
 * shows its title and content in 提示框视图.
 */
using Doozy.Runtime.UIManager.Components;
using Hope.Common.Protocol;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(UIButton))]
public class 读取配置 : MonoBehaviour
{
    public int Id;
    UIButton _button;

    void Awake()
    {
        _button = GetComponent<UIButton>();
        if (_button == null)
        {
            Debug.LogErrorFormat("ReadSystemConfigButton 按钮不存在 {0}", gameObject.name);
            return;
        }

        // The pointer-click behaviour is added at runtime, so the listener is registered only when
        // Awake passes the null check.
        _button.behaviours.AddBehaviour(Doozy.Runtime.UIManager.UIBehaviour.Name.PointerClick)
            .Event.AddListener(OnButtonClick);
    }

    void OnButtonClick()
    {
        StartCoroutine(LoadConfig());
    }


    System.Collections.IEnumerator LoadConfig()
    {
        string url = "https://www.game-portal.example/api/config/read?id=" + Id;
        // using disposes the request when the coroutine finishes, including through the early
        // yield break.
        using var request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();
        // Network and HTTP failures end the coroutine without telling the user.
        if (request.isNetworkError || request.isHttpError)
        {
            yield break;
        }

        var announcement = JsonConvert.DeserializeObject<AnnouncementObject>(request.downloadHandler.text);
        if (announcement != null)
        {
            提示框视图.Instance.Show(announcement.title, announcement.content);
        }
        else
        {
            提示框视图.Instance.Show("读取配置", string.Format("配置错误({0})", Id));
        }
    }
}
