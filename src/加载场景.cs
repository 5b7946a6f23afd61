/*
 * Handles a game-entry button. Each click first disconnects the network singleton if one exists.
 * It then either loads an Addressables scene or opens the game details page, passing this
 * component's description, button text, link and speed settings.
 */
using System.Collections;
using Doozy.Runtime.Signals;
using Doozy.Runtime.UIManager.Components;
using Doozy.Runtime.UIManager.Containers;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;

//使用UTF-8 无BOM编码

[RequireComponent(typeof(UIButton))]
public class 加载场景 : MonoBehaviour
{
    public string 场景名字;

    public bool 开启游戏;

    public bool 显示跳转按钮;

    public string 按钮名字;

    public string AppId;

    public string AppUrl;

    [TextArea(20, 100)]
    public string 说明;

    public float Speed = 10;


    private UIButton _button;

    private void Awake()
    {
        _button = GetComponent<UIButton>();
        if (_button == null)
        {
            Debug.LogErrorFormat("ReadSystemConfigButton 按钮不存在 {0}", this.gameObject.name);
            return;
        }

        _button.behaviours.AddBehaviour(Doozy.Runtime.UIManager.UIBehaviour.Name.PointerClick).Event.AddListener(OnButtonClick);
    }

    void OnButtonClick()
    {
        if (NetworkFactory.Instance != null)
            NetworkFactory.Instance.Disconnect();

        if (开启游戏)
        {
            // Only the "Level1" scene skips the login and privacy checks; for any other scene, a
            // UserId of 0 shows a notice and opens the login panel without loading.
            if (GameManager.UserId == 0&& 场景名字!= "Level1")
            {
                小提示视图.ShowMessage("还未登录");
                Game0.Instance.打开登录面板();
                return;
            }

            if (!BaseViewModel<游戏登录视图>.Instance.同意隐私政策 && 场景名字 != "Level1")
            {
                小提示视图.ShowMessage("需要阅读并接受隐私政策");
                return;
            }

            StartCoroutine(LoadSceneAsync());
        }
        else
        {
            游戏详情页.Show(说明, 按钮名字, 显示跳转按钮, AppId, AppUrl, Speed);
        }
    }

    IEnumerator LoadSceneAsync()
    {
        // The scene name is recorded on Game0 before the load starts; the load replaces all open
        // scenes (Single mode) and activates the scene when it finishes.
        Game0.AddressableLevelName = 场景名字;
        yield return Addressables.LoadSceneAsync(场景名字, loadMode: LoadSceneMode.Single, activateOnLoad: true, 100);
    }



}
