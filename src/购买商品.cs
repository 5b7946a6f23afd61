/*
 * Attached to a Doozy UIButton, this sends a 商城_购买商品 request on pointer click, carrying GoodId
 * followed by the values 1 and (byte)0.
 */
using Doozy.Runtime.UIManager.Components;
using Hope.Common.Code;
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class 购买商品 : MonoBehaviour
{
    public int GoodId;
    UIButton _button;

    void Awake()
    {
        _button = GetComponent<UIButton>();
        if (_button == null)
        {
            Debug.LogErrorFormat("ReadSystemConfigButton 按钮不存在 {0}", gameObject.name);
            return;
        }

        _button.behaviours.AddBehaviour(Doozy.Runtime.UIManager.UIBehaviour.Name.PointerClick)
            .Event.AddListener(OnButtonClick);
    }

    void OnButtonClick()
    {
        Debug.LogFormat("购买商品：" + GoodId);
        // The request goes out with no local check or confirmation, and this method does not wait
        // for a reply.
        NetworkFactory.SendOperationEvent(OperationEventCode.商城_购买商品, GoodId, 1, (byte)0);
    }
}
