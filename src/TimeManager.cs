using UnityEngine;

/// <summary>
/// Measures how long the game was away: the time is saved when it is paused or closed, and the
/// gap is worked out when it starts or resumes.
/// </summary>
public class TimeManager : MonoBehaviour
{
    string KeyTimeAway = "TimeAway";
    float timeLeft;
    bool isAway;

    public static TimeManager Instance { get { return instance; } set { } }
    static TimeManager instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            ReadTime();
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            SaveTime();
        }
        else
        {
            ReadTime();
        }
    }

    void OnApplicationQuit()
    {
        SaveTime();
    }

    void SaveTime()
    {
        PlayerPrefs.SetString(KeyTimeAway, System.DateTime.UtcNow.Ticks.ToString());
        isAway = true;
    }

    /// <summary>
    /// 0 when no time was saved yet (first start).
    /// </summary>
    void ReadTime()
    {
        isAway = false;
        timeLeft = 0;
        if (PlayerPrefs.HasKey(KeyTimeAway))
        {
            long ticks = long.Parse(PlayerPrefs.GetString(KeyTimeAway));
            timeLeft = (float)(System.DateTime.UtcNow - new System.DateTime(ticks, System.DateTimeKind.Utc)).TotalSeconds;
        }
    }

    /// <summary>
    /// Seconds the game was away before this start or resume. Other components may hear of the
    /// resume before this one does, so a pending resume is worked out here first.
    /// </summary>
    public float GetTimeLeft()
    {
        if (isAway)
        {
            ReadTime();
        }
        return timeLeft;
    }
}
