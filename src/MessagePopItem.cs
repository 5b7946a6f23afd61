using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One bubble message.
/// </summary>
public class MessagePopItem : MonoBehaviour
{
    public Text MyText;
}
