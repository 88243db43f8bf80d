using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short notice at the top of the screen; the label's EffectTimeLife hides it again.
/// </summary>
public class TopNotifi : MonoBehaviour
{
    public Text lbContent;

    public static TopNotifi Instance { get { return instance; } set { } }
    static TopNotifi instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    public void OnShow(string text)
    {
        lbContent.text = text;
        // Shown anew, so its time starts again.
        lbContent.gameObject.SetActive(false);
        lbContent.gameObject.SetActive(true);
    }
}
