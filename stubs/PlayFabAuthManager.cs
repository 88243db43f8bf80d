// Plain stand-in for the online sign-in service, which is not rebuilt here: the player's name is
// the one saved on this device.
using UnityEngine;

public class PlayFabAuthManager : MonoBehaviour
{
    public static PlayFabAuthManager Instance { get { return instance; } set { } }
    static PlayFabAuthManager instance = null;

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

    public string PlayerName
    {
        get
        {
            return PlayerPrefs.HasKey(Common.KeyName) ? PlayerPrefs.GetString(Common.KeyName) : "Player";
        }
    }
}
