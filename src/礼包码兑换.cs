/*
 * Reads a gift code from whichever input field is assigned and sends it to the server for
 * redemption.
 */
using Hope.Common.Code;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class 礼包码兑换 : MonoBehaviour
{
    public InputField _Input;
    public TMP_InputField _TMPInput;

    public void 兑换礼包()
    {
        var text = "";
        if (_Input != null)
        {
            text = _Input.text;
        }

        // Checked second, so when both fields are assigned the TMP text takes precedence.
        if (_TMPInput != null)
        {
            text = _TMPInput.text;
        }

        Debug.LogFormat("开始兑换:" + text);
        NetworkFactory.SendOperationEvent(OperationEventCode.Get星座游戏_通用_兑换礼包, text);
    }


    public void 清空内容()
    {
        if (_Input != null)
        {
            _Input.text = "";
        }

        if (_TMPInput != null)
        {
            _TMPInput.text = "";
        }
    }
}
