using UnityEngine;

/// <summary>
/// Gives the skeleton attachment names for the look of a hero item (an mst_EquipHero id). An id
/// of -1 gives the hero's own look (id 0).
/// </summary>
public class EquipImageManager : MonoBehaviour
{
    public static EquipImageManager Instance { get { return instance; } set { } }
    static EquipImageManager instance = null;

    private void Awake()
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
    /// The id itself, or 0 (the default look) for -1.
    /// </summary>
    int GetLookId(int id)
    {
        return id < 0 ? 0 : id;
    }

    public string GetWeapon(int id)
    {
        return string.Format("weapon_{0}", GetLookId(id));
    }

    /// <summary>
    /// Upper body, right hand, left hand, right leg, left leg.
    /// </summary>
    public string[] GetBody(int id)
    {
        int look = GetLookId(id);
        return new string[]
        {
            string.Format("upperbody_{0}", look),
            string.Format("rhand_{0}", look),
            string.Format("lhand_{0}", look),
            string.Format("rleg_{0}", look),
            string.Format("lleg_{0}", look),
        };
    }

    /// <summary>
    /// Front hat, back hat, front hair; the default look has no back hat (empty string).
    /// </summary>
    public string[] GetHead(int id)
    {
        int look = GetLookId(id);
        return new string[]
        {
            string.Format("fronthat_{0}", look),
            look == 0 ? string.Empty : string.Format("backhat_{0}", look),
            string.Format("fronthair_{0}", look),
        };
    }
}
