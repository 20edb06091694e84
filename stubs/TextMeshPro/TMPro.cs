// Stand-in for TextMesh Pro (TMPro): text graphics holding the text the scripts set.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public string text = string.Empty;
        public float fontSize;
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
