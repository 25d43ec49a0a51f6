// Stand-in for TextMeshPro (TMPro): a text holder.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public string text = "";
        public float fontSize = 36f;
        public void SetText(string value) { text = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
