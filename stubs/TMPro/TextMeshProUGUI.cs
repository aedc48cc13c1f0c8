// Stand-in for TextMesh Pro (TMPro): TextMeshProUGUI, which only holds its text; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
    }
}
