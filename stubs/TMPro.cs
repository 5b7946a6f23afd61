// Stand-in for TextMesh Pro (only the members the game scripts call).
using UnityEngine;

namespace TMPro
{
    public class TMP_InputField : MonoBehaviour
    {
        public string text;
    }
}
