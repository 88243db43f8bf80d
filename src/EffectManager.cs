using UnityEngine;

/// <summary>
/// Pairs an effect id with a target id.
/// </summary>
public struct EF_UPDATE
{
    public int EfId;
    public int EfTarget;
    public EF_UPDATE(int id, int target)
    {
        EfId = id;
        EfTarget = target;
    }
}
/// <summary>
/// Loads every effect row from the mst_TypeEffect CSV and all effect icons once, for a single
/// instance kept across scenes. Callers find a row by id and target, change its value or reset all
/// rows, and sum values by effect type.
/// </summary>
public class EffectManager : MonoBehaviour
{

    EffectData[] lstDatas;
    Sprite[] spriteIcons;

    public static EffectManager Instance { get { return instance; } set { } }
    static EffectManager instance = null;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            LoadCsv();
            LoadIcon();
        }
        else
        {
            // Unlike Carry, a duplicate here removes its whole game object.
            DestroyImmediate(gameObject);
        }
    }

    // Use this for initialization
    void Start ()
    {
		
	}


    void LoadIcon()
    {
        spriteIcons = Resources.LoadAll<Sprite>("Ico_Effect");
    }

    /// <summary>
    /// Looks for ico_effect_{id}_{targetId}, then ico_effect_{id}_0 as a fallback; returns null
    /// if neither exists.
    /// </summary>
    public Sprite GetIcon(int id, int targetId = 0)
    {
        for (int i = 0; i < spriteIcons.Length; i++)
        {
            if (spriteIcons[i].name == string.Format("ico_effect_{0}_{1}", id, targetId))
            {
                return spriteIcons[i];
            }
        }
        targetId = 0;
        for (int i = 0; i < spriteIcons.Length; i++)
        {
            if (spriteIcons[i].name == string.Format("ico_effect_{0}_{1}", id, targetId))
            {
                return spriteIcons[i];
            }
        }

        return null;
    }

    void LoadCsv()
    {
        TextAsset txtFile = Resources.Load("CSV/mst_TypeEffect") as TextAsset;
        //convert to string
        string txts = txtFile.text;
        //extract each line
		string[] lines = txts.Split('\n');
       

        // One slot per line after the header, including any trailing line; each row is parsed by
        // EffectData.
        lstDatas = new EffectData[lines.Length-1];

        for (int i = 1; i < lines.Length; i++)
        {
            string[] parts = lines[i].Split(',');


            lstDatas[i - 1] = new EffectData(parts);
        }
    } // LoadCVS


    /// <summary>
    /// value goes to EffectData.CalValue. A missing id/target pair is only logged.
    /// </summary>
    public void UpdateEffect(int id, int targetId = 0, float value = 0)
    {
        EffectData ef = GetEffectData(id, targetId);
        if (ef != null)
        {
            ef.CalValue(value);
        }
        else
        {
            Debug.LogError(string.Format("Update Effect Null EffectTpye: {0}, Target: {1}", id, targetId));
        }

    }

    /// <summary>
    /// Unlike UpdateEffect, value defaults to 1 here.
    /// </summary>
    public void RemoveEffect(int id, int targetId = 0, float value = 1)
    {
        EffectData ef = GetEffectData(id, targetId);
        if (ef != null)
        {
            ef.RemoveValue(value);
        }
        else
        {
            Debug.LogError(string.Format("Remove Effect Null EffectTpye: {0}, Target: {1}", id, targetId));
        }

    }


    /// <summary>
    /// Returns the first row whose Id and TargetId both match, or null.
    /// </summary>
    public EffectData GetEffectData(int id, int targetid = 0)
    {
        for (int i = 0; i < lstDatas.Length; i++)
        {
            EffectData e = lstDatas[i];

            if (e.Id == id && e.TargetId == targetid)
            {
                return e;
            }
        }
        return null;
    }

    public void OnNewReset()
    {
        for (int i = 0; i < lstDatas.Length; i++)
        {
            lstDatas[i].OnReset();
        }
    }

    /// <summary>
    /// Matches on EffectType, not Id, and adds every matching row's value whatever its target.
    /// </summary>
    public float GetEffectValue(int id)
    {
        float value = 0;
        for (int i = 0; i < lstDatas.Length; i++)
        {
            if (lstDatas[i].EffectType == id)
            {
                value += (float)lstDatas[i].EffectValue;
            }
        }

        return value;
    }

    /// <summary>
    /// Same sum, limited to one target.
    /// </summary>
    public float GetEffectValue(int id, int targetId)
    {
        float value = 0;
        for (int i = 0; i < lstDatas.Length; i++)
        {
            if (lstDatas[i].EffectType == id && lstDatas[i].TargetId == targetId)
            {
                value += (float)lstDatas[i].EffectValue;
            }
        }

        return value;
    }

}
