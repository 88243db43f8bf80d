using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short notice at the top of the screen, hidden again after 2 seconds.
/// </summary>
public class TopNotifi : MonoBehaviour
{
    public Text lbContent;

    float timeShow;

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

    void Update()
    {
        // Only this object's label is hidden, so Update keeps running for the next notice.
        if (lbContent.gameObject.activeSelf)
        {
            timeShow -= Time.deltaTime;
            if (timeShow <= 0)
            {
                lbContent.gameObject.SetActive(false);
            }
        }
    }

    public void OnShow(string text)
    {
        lbContent.text = text;
        timeShow = 2;
        lbContent.gameObject.SetActive(true);
    }
}
