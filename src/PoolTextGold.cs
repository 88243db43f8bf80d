/*
 * Single pool of floating labels kept across scenes and reached through Instance. Showing and
 * drifting come from PoolText.
 */
using UnityEngine;

public class PoolTextGold : PoolText
{
    public static PoolTextGold Instance { get { return instance; } set { } }
    static PoolTextGold instance = null;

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
}
