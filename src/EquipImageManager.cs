using UnityEngine;

/// <summary>
/// Gives the skeleton attachment names for the look of a hero item (an mst_EquipHero id). An id
/// of -1, or one that is not an item of that kind, gives the hero's own look (id 0).
/// </summary>
public class EquipImageManager : MonoBehaviour
{
    public static EquipImageManager Instance { get { return instance; } set { } }
    static EquipImageManager instance = null;

    EquipHeroDataCsv[] equipCsvData;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            LoadCsv();
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void LoadCsv()
    {
        TextAsset txt = Resources.Load("CSV/mst_EquipHero") as TextAsset;
        string[] lines = txt.text.Split('\n');
        equipCsvData = new EquipHeroDataCsv[lines.Length - 1];
        for (int i = 1; i < lines.Length; i++)
        {
            equipCsvData[i - 1] = new EquipHeroDataCsv(lines[i].Split(','));
        }
    }

    /// <summary>
    /// The id itself when it is an item of that type, else 0 (the default look).
    /// </summary>
    int GetLookId(int id, EQUIPMENT_HERO_TYPE type)
    {
        for (int i = 0; i < equipCsvData.Length; i++)
        {
            if (equipCsvData[i].Id == id && equipCsvData[i].EquipType == (int)type)
            {
                return id;
            }
        }
        return 0;
    }

    public string GetWeapon(int id)
    {
        return string.Format("weapon_{0}", GetLookId(id, EQUIPMENT_HERO_TYPE.WEAPON));
    }

    /// <summary>
    /// Upper body, right hand, left hand, right leg, left leg.
    /// </summary>
    public string[] GetBody(int id)
    {
        int look = GetLookId(id, EQUIPMENT_HERO_TYPE.BODY);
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
        int look = GetLookId(id, EQUIPMENT_HERO_TYPE.HEAD);
        return new string[]
        {
            string.Format("fronthat_{0}", look),
            look == 0 ? string.Empty : string.Format("backhat_{0}", look),
            string.Format("fronthair_{0}", look),
        };
    }
}
