// Plain stand-in for the rewarded video ad service, which is not rebuilt here: the video is
// always there and counts as watched at once.
using UnityEngine;

public delegate void ReceiveBonusVideoCallback();

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public ReceiveBonusVideoCallback CallBackMana;

    public static GoogleMobileAdsDemoScript Instance { get { return instance; } set { } }
    static GoogleMobileAdsDemoScript instance = null;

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

    public bool IsVideoExist()
    {
        return true;
    }

    /// <summary>
    /// Gives the reward of a finished video to whoever set CallBackMana.
    /// </summary>
    public void ShowRewardBasedVideo()
    {
        if (CallBackMana != null)
        {
            CallBackMana();
        }
    }
}
