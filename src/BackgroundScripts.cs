using UnityEngine;

/// <summary>
/// Shows the background of the stage; the images of Resources/Background repeat in name order.
/// </summary>
public class BackgroundScripts : MonoBehaviour
{
    public SpriteRenderer m_Render;

    Sprite[] sprites;

    public static BackgroundScripts Instance { get { return instance; } set { } }
    static BackgroundScripts instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            sprites = Resources.LoadAll<Sprite>("Background");
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// Stage 1 uses the first image; with 5 images stage 6 uses the first again.
    /// </summary>
    public void SetNextBg(int stage)
    {
        m_Render.sprite = sprites[(stage - 1) % sprites.Length];
    }
}
