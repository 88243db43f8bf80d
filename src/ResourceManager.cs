/*
 * Loads the resource table from CSV/mst_Resource, overlays each resource's saved values from
 * PlayerPrefs, and applies every later change through UpdateResourceValue. That call clamps the
 * balance to 0..1e300 and raises the final, total and max figures on gains. It also reports gold
 * and relic gains to StatsManager, saves to PlayerPrefs and posts UPDATE_RESOURCE. The first
 * instance to wake becomes the static Instance and survives scene loads, and lookups by id are
 * linear scans over the loaded array.
 */
using System;
using UnityEngine;
using System.Globalization;

public class ResourceManager : MonoBehaviour
{

    #region Singleton

    private static ResourceManager instance = null;

    public static ResourceManager Instance
    {
        get { return instance; }
        set { }
    }

    #endregion

    [HideInInspector]
    public bool m_IsMarchant;

    private ResourceData[] resourceDatas;
    private bool m_IsUpdateRes;
    private int m_Count;
    private Sprite[] spriteIcons;

    /// <summary>
    /// Keys are a prefix plus the id, e.g. ResCurrent1; values are stored as invariant-culture
    /// strings because PlayerPrefs has no double type, which keeps full precision and values such
    /// as 1e300 that exceed the float range.
    /// </summary>
    private string KeyResCurrent = "ResCurrent";
    private string KeyResFinal = "ResFinal";
    private string KeyResMax = "ResMax";
    private string KeyResTotal = "ResTotal";

    public void LoadInAwake()
    {
        LoadCsv();
        LoadOtherData();
    }

    private void LoadCsv()
    {
        TextAsset csvFile = Resources.Load("CSV/mst_Resource") as TextAsset;

        // Row 0 is the header, so the array holds one entry per following line, stored at index
        // i−1.
        string[] lines = csvFile.text.Split('\n');
        int maxLine = lines.Length - 1;

        resourceDatas = new ResourceData[maxLine];

        for (int i = 1; i < lines.Length; i++)
        {
            string[] item = lines[i].Split(',');
            ResourceData newResource = new ResourceData(item);
            resourceDatas[i - 1] = newResource;
        }

    }

    private void LoadOtherData()
    {
        for (int i = 0; i < resourceDatas.Length; i++)
        {
            LoadResource(resourceDatas[i]);
        }
    }

    /// <summary>
    /// PlayerPres Save Resource data
    /// </summary>
    /// <param name="res">resource</param>
    private void SaveResource(ResourceData res)
    {
        SaveResCurrent(res);
        SaveResFinal(res);
        SaveResMax(res);
        SaveResTotal(res);
    }

    private void SaveResCurrent(ResourceData res)
    {
        PlayerPrefs.SetString(KeyResCurrent + res.Id, res.ValueCurrent.ToString(CultureInfo.InvariantCulture));
    }

    private void SaveResMax(ResourceData res)
    {
        PlayerPrefs.SetString(KeyResMax + res.Id, res.ValueMax.ToString(CultureInfo.InvariantCulture));
    }

    private void SaveResFinal(ResourceData res)
    {
        PlayerPrefs.SetString(KeyResFinal + res.Id, res.ValueFinal.ToString(CultureInfo.InvariantCulture));
    }

    private void SaveResTotal(ResourceData res)
    {
        PlayerPrefs.SetString(KeyResTotal + res.Id, res.ValueTotal.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Load Resource from Key
    /// </summary>
    /// <param name="res">resource</param>
    private void LoadResource(ResourceData res)
    {
        // Each field is replaced only when its key exists, so a fresh install keeps the CSV base
        // values.
        if (PlayerPrefs.HasKey(KeyResCurrent + res.Id))
        {
            res.ValueCurrent = double.Parse(PlayerPrefs.GetString(KeyResCurrent + res.Id), CultureInfo.InvariantCulture);
        }

        if (PlayerPrefs.HasKey(KeyResFinal + res.Id))
        {
            res.ValueFinal = double.Parse(PlayerPrefs.GetString(KeyResFinal + res.Id), CultureInfo.InvariantCulture);
        }
        if (PlayerPrefs.HasKey(KeyResMax + res.Id))
        {
            res.ValueMax = double.Parse(PlayerPrefs.GetString(KeyResMax + res.Id), CultureInfo.InvariantCulture);
        }
        if (PlayerPrefs.HasKey(KeyResTotal + res.Id))
        {
            res.ValueTotal = double.Parse(PlayerPrefs.GetString(KeyResTotal + res.Id), CultureInfo.InvariantCulture);
        }
    }

    // Use this for initialization
    void Awake()
    {
        if (instance == null)
        {
            instance = this;

            DontDestroyOnLoad(gameObject);

            LoadIcon();
        }
        else
        {
            DestroyImmediate(this);
        }
        LoadInAwake();

    }

    private void LoadIcon()
    {
        spriteIcons = Resources.LoadAll<Sprite>("Ico_Resource");
    }

    public Sprite GetIcon(int id)
    {
        for (int i = 0; i < spriteIcons.Length; i++)
        {
            // Sprites are matched by a name equal to the id in decimal, e.g. id 98 finds sprite
            // "98"; null when none match.
            if (spriteIcons[i].name == string.Format("{0}", id))
            {
                return spriteIcons[i];
            }
        }

        return null;
    }

    public ResourceData GetResource(int id)
    {
        for (int i = 0; i < resourceDatas.Length; i++)
        {
            // Returns the first entry with the id, or null, which UpdateResourceValue treats as a
            // no-op.
            if (resourceDatas[i].Id == id)
            {
                return resourceDatas[i];
            }
        }

        return null;
    }

    private void UpdateResValue(ResourceData res, double value)
    {
        // Adding past 1e300 pins the balance at 1e300 instead of letting it grow toward infinity.
        if (res.ValueCurrent + value < 1e300)
        {
            res.ValueCurrent += value;
        }
        else
        {
            res.ValueCurrent = 1e300;
        }


        // Spending more than the balance leaves 0; e.g. 50 minus 80 becomes 0.
        if (res.ValueCurrent < 0)
        {
            res.ValueCurrent = 0;
        }

        // Only gains raise the final, total and max figures, so spending changes the current
        // balance alone; e.g. +30 on current 50 and final 200 gives 80 and 230.
        if(value > 0)
        {
            UpdateResFinal(res, value);
            UpdateResTotal(res, value);
            UpdateResMax(res);
        }

        if (res.Id == 1 && value > 0)
        {
            StatsManager.Instance.CollectGold(value);
        }

        if (res.Id == 98 && value > 0)
        {
            StatsManager.Instance.CollectRelic(value);
        }
        
        SaveResCurrent(res);
    }

    private void UpdateResFinal(ResourceData res, double value)
    {
        if (res.ValueFinal + value < 1e300)
        {
            res.ValueFinal += value;
            SaveResFinal(res);
        }
        else
        {
            res.ValueFinal = 1e300;
            SaveResFinal(res);
        }

    }

    private void UpdateResTotal(ResourceData res, double value)
    {
        if (res.ValueTotal + value < 1e300)
        {
            res.ValueTotal += value;
            SaveResTotal(res);
        }
        else
        {
            res.ValueTotal = 1e300;
            SaveResTotal(res);
        }
    }

    private void UpdateResMax(ResourceData res)
    {
        // Max records the highest final value reached and is never lowered here.
        if (res.ValueMax < res.ValueFinal)
        {
            res.ValueMax = res.ValueFinal;
            SaveResMax(res);
        }
    }



    public void UpdateResourceValue(int id, double value)
    {
        ResourceData res = GetResource(id);
        UpdateResourceValue(res, value);

    }

    public void UpdateResourceValue(ResourceData res, double value)
    {
        if (res != null)
        {
            UpdateResValue(res, value);
            // SaveResource writes all four keys again after UpdateResValue's own saves, so the
            // stored copy matches memory before listeners are notified.
            SaveResource(res);
            EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_RESOURCE, this, res);
        }
    }

    public void OnNewReset()
    {
        // Zeros only the first CSV row's current and final values; its max and total, and every
        // other resource, are kept.
        resourceDatas[0].ValueCurrent = 0;
        resourceDatas[0].ValueFinal = 0;
        SaveResource(resourceDatas[0]);
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_RESOURCE, this, resourceDatas[0]);
    }

    public void DebugGem()
    {
    }
}
