/*
 * Sends a Doozy signal built from 信号分类 and 信号名字 when its button is clicked, gated by a minimum
 * level whenever a top character-info view is present.
 */
using Doozy.Runtime.Signals;
using Doozy.Runtime.UIManager.Components;
using Photon.Realtime;
using Hope.Common.Code;
using UnityEngine;
using UnityEngine.EventSystems;
using static System.Net.Mime.MediaTypeNames;

//使用UTF-8 无BOM编码
[RequireComponent(typeof(UIButton))]
public class 发送信号 : MonoBehaviour
{
    public string 信号分类;

    public string 信号名字;

    /// <summary>
    /// 修真等级
    /// </summary>
    public int 最低等级;

    private UIButton _button;

    private void Awake()
    {
        _button = GetComponent<UIButton>();
        if (_button == null)
        {
            Debug.LogErrorFormat("帮助中心 按钮不存在 {0}", this.gameObject.name);
            return;
        }

        _button.behaviours.AddBehaviour(Doozy.Runtime.UIManager.UIBehaviour.Name.PointerClick).Event.AddListener(OnButtonClick);
    }

    void OnButtonClick()
    {
        Debug.LogFormat("点击了发送信号");

        if (BaseViewModel<顶部角色信息视图>.Instance == null && BaseViewModel<修真_顶部角色信息视图>.Instance==null)
        {
            Signal.Send(信号分类, 信号名字);
        }
        else
        {
            // The cultivation view is checked first, using its static 等级, and its notice names the
            // required level as a 境界类型 value rather than a number.
            if(BaseViewModel<修真_顶部角色信息视图>.Instance!=null && 修真_顶部角色信息视图.等级 < 最低等级)
            {
                小提示视图.ShowMessage($"{(境界类型)最低等级}级后开启");
                return;
            }

            // This check passes when only the cultivation view exists; e.g. 最低等级 5 with 等级 4 shows
            // "5级后开启", while a pass also opens the 空节点 node in 二级视图控制器.
            if (BaseViewModel<顶部角色信息视图>.Instance ==null || BaseViewModel<顶部角色信息视图>.Instance.等级 >= 最低等级)
            {
                Signal.Send(信号分类, 信号名字);
                GraphNodeLoader.OpenNode("二级视图控制器", "空节点");
            }
            else
            {
                小提示视图.ShowMessage($"{最低等级}级后开启");
            }
        }

    }
}
