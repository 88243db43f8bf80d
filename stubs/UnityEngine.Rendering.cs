// Plain stand-in for the engine's renderers, materials, fonts and 3D text; nothing is drawn, the
// values are kept so that the game's scripts build and run without the engine.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }

        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        Material ownMaterial;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material sharedMaterial { get; set; }

        // This renderer's own copy of the shared material, made on first use.
        public Material material
        {
            get
            {
                if (ownMaterial == null)
                {
                    ownMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                }
                return ownMaterial;
            }
            set { ownMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public class Font : Object
    {
        public Font() : this("Font")
        {
        }

        public Font(string name)
        {
            this.name = name;
            material = new Material();
            material.name = name;
        }

        public Material material { get; set; }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1;
        public TextAnchor anchor { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
