// Plain stand-in for the engine's UI components (text, image); nothing is laid out or drawn, the
// values are kept so that the game's scripts build and run without the engine.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        float fill = 1;

        public Sprite sprite { get; set; }

        // Kept between 0 and 1.
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }
}
