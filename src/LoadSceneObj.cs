using UnityEngine;

/// <summary>
/// Cover shown while the scene loads; StageManager removes it once the monsters are ready.
/// </summary>
public class LoadSceneObj : MonoBehaviour
{
    public GameObject Cover;

    public static LoadSceneObj Instance { get { return instance; } set { } }
    static LoadSceneObj instance = null;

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

    public void StartFadeOut()
    {
        Cover.SetActive(false);
    }
}
