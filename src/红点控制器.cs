/*
 * Shows a red dot on a button until that button is clicked once. The click is remembered in
 * PlayerPrefs under a key built from the level name and the red item's name.
 */
using Doozy.Runtime.UIManager;
using Doozy.Runtime.UIManager.Components;
using UnityEngine;

/// <summary>
/// 红点控制器
/// </summary>
[RequireComponent(typeof(UIButton))]
public class 红点控制器 : MonoBehaviour
{
    public GameObject RedItem;    //红点对象

    private UIButton _button;

    void Awake()
    {
        _button = GetComponent<UIButton>();
        if (_button == null)
        {
            Debug.LogErrorFormat("ReadSystemConfigButton 按钮不存在 {0}",gameObject.name);
            // Without a button, no click listener is added and the dot's visibility is left as it
            // was.
            return;
        }
        _button.behaviours.AddBehaviour(UIBehaviour.Name.PointerClick).Event.AddListener(OnButtonClick);
        // For level "A" and an item named "Dot" the key is "A_红点_Dot"; renaming RedItem or
        // changing the level name makes the dot show again.
        if (PlayerPrefs.GetInt(Game0.AddressableLevelName+"_红点_" + RedItem.name, 0) == 1)
        {
            
            
            RedItem.SetActive(false);
        }
        else
        {
            RedItem.SetActive(true);
        }
    }

    private void OnButtonClick()
    {
        PlayerPrefs.SetInt(Game0.AddressableLevelName+"_红点_" + RedItem.name, 1);
        RedItem.SetActive(false);
    }
}
