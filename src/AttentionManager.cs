/*
 * Keeps one persistent marker object, which other code can show or hide to point the player to the
 * equipment tab.
 */
using UnityEngine;

/// <summary>
/// Markers that draw the player's attention to something new.
/// </summary>
public class AttentionManager : MonoBehaviour
{
    public GameObject AttentionTabEquip;

    public static AttentionManager Instance { get { return instance; } set { } }
    static AttentionManager instance = null;

    void Awake()
    {
        if (instance == null)
        {
            // Only the first instance is kept across scenes, so Instance always refers to the
            // marker it owns.
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    public void ShowAttentionTabEquip(bool on)
    {
        AttentionTabEquip.SetActive(on);
    }
}
