using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the buffs of the hero and the helpers from mst_Buff and keeps which personal buffs were
/// bought in PlayerPrefs.
/// </summary>
public class BuffManager : MonoBehaviour
{
    public static BuffManager Instance { get { return instance; } set { } }
    static BuffManager instance = null;

    BuffData[] buffDatas;
    string KeyUnlock = "BuffUnlock";

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            LoadCsv();
            LoadUnlock();
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void LoadCsv()
    {
        TextAsset txt = Resources.Load("CSV/mst_Buff") as TextAsset;
        string[] lines = txt.text.Split('\n');
        buffDatas = new BuffData[lines.Length - 1];
        for (int i = 1; i < lines.Length; i++)
        {
            string[] row = lines[i].Split(',');
            buffDatas[i - 1] = new BuffData(row);
        }
    }

    /// <summary>
    /// Personal buffs bought in an earlier game are marked and their effects applied again.
    /// </summary>
    void LoadUnlock()
    {
        for (int i = 0; i < buffDatas.Length; i++)
        {
            BuffData buff = buffDatas[i];
            if (buff.Type == 2 && PlayerPrefs.HasKey(KeyUnlock + buff.Id))
            {
                buff.IsUnlock = true;
                EffectManager.Instance.UpdateEffect(buff.EffectType, buff.EffectId, buff.EffectBase);
            }
        }
    }

    /// <summary>
    /// The buffs of one owner (0 the hero, N helper N) and type, by ConditionLv.
    /// </summary>
    public List<BuffData> GetBuffs(int targetId, int type)
    {
        List<BuffData> lst = new List<BuffData>();
        for (int i = 0; i < buffDatas.Length; i++)
        {
            if (buffDatas[i].TargetId == targetId && buffDatas[i].Type == type)
            {
                lst.Add(buffDatas[i]);
            }
        }
        lst.Sort((a, b) => a.ConditionLv.CompareTo(b.ConditionLv));
        return lst;
    }

    public double GetValueUpHeroBuff(int from, int to)
    {
        return GetValueUp(0, from, to);
    }

    public double GetValueUp(CharacterData data, int from, int to)
    {
        return GetValueUp(data.Id, from, to);
    }

    /// <summary>
    /// Product of the level buffs of the owner with from &lt; ConditionLv &lt;= to; 1 when there are
    /// none. Example: buffs x2 at 10 and x3 at 25, from 5 to 30 gives 6.
    /// </summary>
    double GetValueUp(int targetId, int from, int to)
    {
        double value = 1;
        for (int i = 0; i < buffDatas.Length; i++)
        {
            BuffData buff = buffDatas[i];
            if (buff.TargetId == targetId && buff.Type == 1 && buff.ConditionLv > from && buff.ConditionLv <= to)
            {
                value *= buff.EffectBase;
            }
        }
        return value;
    }

    /// <summary>
    /// Marks a personal buff as bought, saves it and applies its effect.
    /// </summary>
    public void UnlockBuffPersonal(BuffData buff)
    {
        buff.IsUnlock = true;
        PlayerPrefs.SetInt(KeyUnlock + buff.Id, 1);
        EffectManager.Instance.UpdateEffect(buff.EffectType, buff.EffectId, buff.EffectBase);
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EFFECT, this);
    }
}
