/*
 * Spawns NumberOfNPC yellow "@" glyphs at the world origin when the scene starts, so text
 * rendering cost can be compared. SpawnType picks the component: 0 gives each object a
 * TextMeshPro, and any other value gives it a legacy TextMesh drawn with TheFont.
 */
using UnityEngine;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType = 0;
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {
            
        }

        // Start is called before the first frame update
        void Start()
        {
            // Each pass makes a new GameObject, so all objects overlap at (0, 0, 0).
            for (int i = 0; i < NumberOfNPC; i++)
            {
                
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMeshPro text = go.AddComponent<TextMeshPro>();
                    text.alignment = TextAlignmentOptions.Center;
                    text.fontSize = 96;
                    text.text = "@";
                    text.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    // Any SpawnType other than 0, such as 1 or -1, lands in this legacy branch.
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMesh text = go.AddComponent<TextMesh>();
                    // The TextMesh renderer draws with the font's own material, so TheFont must be
                    // assigned in the inspector whenever SpawnType is not 0.
                    text.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    text.font = TheFont;
                    text.anchor = TextAnchor.MiddleCenter;
                    text.fontSize = 96;
                    text.color = new Color32(255, 255, 0, 255);
                    text.text= "@";

                }

            }
        }

    }
}
