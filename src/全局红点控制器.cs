/*
 * Shows a red-dot object until its button is first clicked, and remembers that click across
 * sessions in PlayerPrefs.
 */
using UnityEngine;
using Doozy.Runtime.UIManager.Components;

//使用UTF-8 无BOM编码
[RequireComponent(typeof(UIButton))]
public class 全局红点控制器 : MonoBehaviour
{
    public GameObject RedItem;  // 红点物体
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

    private void Start()
    {
        // The key is "红点_" plus the red-dot object's name, so objects with the same name share one
        // flag; 1 hides the dot and the default 0 shows it.
        int 已点击 = PlayerPrefs.GetInt("红点_" + this.RedItem.name, 0);
        Debug.LogFormat("vvvvvvvvvvvvvvvvvvvvvv=" + 已点击);
        if (已点击 == 1)
            RedItem.SetActive(false);
        else
            RedItem.SetActive(true);
    }

    void OnButtonClick()
    {
        PlayerPrefs.SetInt("红点_" + this.RedItem.name, 1);
        RedItem.SetActive(false);
    }
}
