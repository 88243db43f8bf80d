// Plain stand-in for the TextMesh Pro text components; nothing is drawn, the values are kept so that
// the game's scripts build and run without the package.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft,
        Center
    }

    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public float fontSize { get; set; } = 36;
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public Color color { get; set; } = Color.white;
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
