/*
 * Single sound player kept across scenes. Each Play method sends its clip through the one
 * AudioSource with PlayOneShot, so a new sound overlaps any still playing instead of cutting it
 * off.
 */
using UnityEngine;

public class SoundScripts : MonoBehaviour
{
    public AudioSource m_Source;
    public AudioClip SoundLvUp;
    public AudioClip SoundGold;
    public AudioClip SoundOpen;

    public static SoundScripts Instance { get { return instance; } set { } }
    static SoundScripts instance = null;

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

    public void PlaySoundLvUp()
    {
        m_Source.PlayOneShot(SoundLvUp);
    }

    public void PlaySoundGold()
    {
        m_Source.PlayOneShot(SoundGold);
    }

    public void PlaySoundOpen()
    {
        m_Source.PlayOneShot(SoundOpen);
    }
}
