// Stand-in for TextMesh Pro (TMPro): text components holding the text and colour the scripts set.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
