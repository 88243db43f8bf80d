// Plain stand-in for the banner and interstitial ad service, which is not rebuilt here.
using UnityEngine;

public class AdmobManager : MonoBehaviour
{
    public static AdmobManager Instance { get { return instance; } set { } }
    static AdmobManager instance = null;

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

    /// <summary>
    /// Where the service would show an ad after a boss; nothing is shown, the call is logged.
    /// </summary>
    public void CheckAds()
    {
        Debug.Log("Ads: no ad service, no ad shown");
    }
}
