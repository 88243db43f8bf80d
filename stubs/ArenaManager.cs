// Plain stand-in for the tournament server, which is not rebuilt here: the best stage is kept on
// this device.
using UnityEngine;

public class ArenaManager : MonoBehaviour
{
    string KeyBestStage = "ArenaBestStage";

    public static ArenaManager Instance { get { return instance; } set { } }
    static ArenaManager instance = null;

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

    public void OnUpdateStage(int stage)
    {
        // No saved stage yet counts as 0.
        int best = PlayerPrefs.HasKey(KeyBestStage) ? PlayerPrefs.GetInt(KeyBestStage) : 0;
        if (stage > best)
        {
            PlayerPrefs.SetInt(KeyBestStage, stage);
        }
    }
}
