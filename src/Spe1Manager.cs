using System;
using UnityEngine;

/// <summary>
/// Loads the artifacts from mst_Spe1 and keeps their levels in PlayerPrefs.
/// </summary>
public class Spe1Manager : MonoBehaviour
{
    public static Spe1Manager Instance { get { return instance; } set { } }
    static Spe1Manager instance = null;

    Spe1Data[] spe1Datas;
    string KeyLv = "Spe1Lv";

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
        TextAsset txt = Resources.Load("CSV/mst_Spe1") as TextAsset;
        string[] lines = txt.text.Split('\n');
        spe1Datas = new Spe1Data[lines.Length - 1];
        for (int i = 1; i < lines.Length; i++)
        {
            string[] row = lines[i].Split(',');
            Spe1Data spe = new Spe1Data(row);
            spe.Effect601 = EffectManager.Instance.GetEffectData(601, 0);
            if (PlayerPrefs.HasKey(KeyLv + spe.Id))
            {
                spe.Level = PlayerPrefs.GetInt(KeyLv + spe.Id);
            }
            spe.CalEffect();
            spe.CalCost();
            spe1Datas[i - 1] = spe;
        }
    }

    public Spe1Data[] GetAllSpe1Data()
    {
        return spe1Datas;
    }

    /// <summary>
    /// Number of artifacts owned (level above 0).
    /// </summary>
    public int NumOwner
    {
        get
        {
            int num = 0;
            for (int i = 0; i < spe1Datas.Length; i++)
            {
                if (spe1Datas[i].Level > 0)
                {
                    num++;
                }
            }
            return num;
        }
    }

    /// <summary>
    /// Relics spent to bring the artifact to its level: the CalCost price of each level from 0.
    /// Example: CostBase 1, rate 2, level 3 gives 1 + 4 + 9 = 14.
    /// </summary>
    public double GetDevCost(Spe1Data spe)
    {
        double cost = 0;
        for (int l = 0; l < spe.Level; l++)
        {
            cost += Common.RoundUp(spe.CostBase * Math.Pow(l + 1, spe.CostRate));
        }
        return cost;
    }
}
