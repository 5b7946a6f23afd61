/*
 * Opens the configured Url through Application.OpenURL on each click of the attached UIButton, or
 * logs an error in Awake if no UIButton is found.
 */
using Doozy.Runtime.UIManager.Components;
using UnityEngine;

//使用UTF-8 无BOM编码
[RequireComponent(typeof(UIButton))]
public class 打开浏览器 : MonoBehaviour
{
    public string Url;

    private UIButton _button;

    private void Awake()
    {
        _button = GetComponent<UIButton>();
        if (_button == null)
        {
            Debug.LogErrorFormat("打开浏览器 按钮不存在 {0}", this.gameObject.name);
            return;
        }

        _button.behaviours.AddBehaviour(Doozy.Runtime.UIManager.UIBehaviour.Name.PointerClick).Event.AddListener(OnButtonClick);
    }

    void OnButtonClick()
    {
        Application.OpenURL(Url);
    }
}
