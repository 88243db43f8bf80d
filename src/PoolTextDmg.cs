/*
 * Single pool of floating labels kept across scenes and reached through Instance. Showing and
 * drifting come from PoolText.
 */
using UnityEngine;

public class PoolTextDmg : PoolText
{
    public static PoolTextDmg Instance { get { return instance; } set { } }
    static PoolTextDmg instance = null;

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
