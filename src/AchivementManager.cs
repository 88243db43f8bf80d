/*
 * Reads the achievement table once, when the first instance wakes. It builds one MyAchivement per
 * data row with one AchivementData per tier, then restores the saved progress and completed-tier
 * count from PlayerPrefs and sets whether a new tier can be claimed. Progress arrives through
 * UpdateAchive, which finds the achievement by its ACHI_TYPE, changes CurrentValue, saves it and
 * checks the claim flag again. KillMob and UseSkill each add one to their counter.
 */
using UnityEngine;
using System.Globalization;

/// <summary>
/// Loads the achievements from mst_Achivement (Id, then one condition per tier) and keeps their
/// progress and completed tiers in PlayerPrefs.
/// </summary>
public class AchivementManager : MonoBehaviour
{
    public static AchivementManager Instance { get { return instance; } set { } }
    static AchivementManager instance = null;

    MyAchivement[] achivements;
    string KeyValue = "AchiValue";
    string KeyNum = "AchiNum";

    private void Awake()
    {
        // The first instance survives scene loads and owns the table, and any later copy removes
        // itself.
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
        TextAsset txt = Resources.Load("CSV/mst_Achivement") as TextAsset;
        string[] lines = txt.text.Split('\n');
        achivements = new MyAchivement[lines.Length - 1];
        for (int i = 1; i < lines.Length; i++)
        {
            string[] row = lines[i].Split(',');
            MyAchivement achi = new MyAchivement(row);
            // Column 0 is the Id and every later column is a tier's condition, so a row
            // "3,10,50,100" gives three tiers: 10, 50 and 100.
            achi.m_Data = new AchivementData[row.Length - 1];
            for (int j = 1; j < row.Length; j++)
            {
                achi.m_Data[j - 1] = new AchivementData(double.Parse(row[j], CultureInfo.InvariantCulture));
            }
            // Saved values must be loaded before CheckNew, because the claim flag depends on them.
            Load(achi);
            CheckNew(achi);
            achivements[i - 1] = achi;
        }
    }

    void Load(MyAchivement achi)
    {
        // When a key is missing, the default value stays.
        if (PlayerPrefs.HasKey(KeyValue + (int)achi.Id))
        {
            achi.CurrentValue = double.Parse(PlayerPrefs.GetString(KeyValue + (int)achi.Id), CultureInfo.InvariantCulture);
        }
        if (PlayerPrefs.HasKey(KeyNum + (int)achi.Id))
        {
            achi.NumComplete = PlayerPrefs.GetInt(KeyNum + (int)achi.Id);
        }
    }

    void Save(MyAchivement achi)
    {
        // PlayerPrefs has no double, so the value is stored as an invariant-culture string that
        // Load parses back.
        PlayerPrefs.SetString(KeyValue + (int)achi.Id, achi.CurrentValue.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt(KeyNum + (int)achi.Id, achi.NumComplete);
    }

    /// <summary>
    /// A new tier can be claimed when one is left and its condition is reached.
    /// </summary>
    void CheckNew(MyAchivement achi)
    {
        // With tiers 10, 50 and 100, NumComplete 1 and CurrentValue 60, the check compares 60 >=
        // 50 and gives true. With NumComplete 3, the first test fails, so the tier array is never
        // indexed past its end.
        achi.IsCanGetNew = achi.NumComplete < achi.m_Data.Length && achi.CurrentValue >= achi.m_Data[achi.NumComplete].Condition;
    }

    public MyAchivement[] GetAll()
    {
        return achivements;
    }

    MyAchivement GetAchivement(ACHI_TYPE type)
    {
        for (int i = 0; i < achivements.Length; i++)
        {
            if (achivements[i].Id == type)
            {
                return achivements[i];
            }
        }
        return null;
    }

    /// <summary>
    /// isMax keeps the highest value seen, otherwise value is added.
    /// </summary>
    public void UpdateAchive(ACHI_TYPE type, double value, bool isMax)
    {
        MyAchivement achi = GetAchivement(type);
        if (isMax)
        {
            if (achi.CurrentValue < value)
            {
                achi.CurrentValue = value;
            }
        }
        else
        {
            achi.CurrentValue += value;
        }
        // Progress is saved on every call, before the flag is checked again.
        Save(achi);
        CheckNew(achi);
    }

    public void KillMob(MobData mob)
    {
        UpdateAchive(ACHI_TYPE.Kill_XXX_Mobs, 1, false);
    }

    public void UseSkill(SkillData skill)
    {
        UpdateAchive(ACHI_TYPE.Use_XXX_Skills, 1, false);
    }
}
