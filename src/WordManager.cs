/*
 * Loads the localized word table from the CSV resource into a static array, sorted by Id, and
 * picks the language from the saved preference or the system language. Other code reads words
 * through static lookups: by Id with a binary search, or by target type and ids with a linear
 * scan. GetText and GetTextHasValue then return text in the current language. Awake must run
 * before any lookup, and sorting must follow loading. ChangeLanguage posts UPDATE_WORD and saves
 * the choice.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public struct Word
{
    public int Id;
    public int TargetType;
    public int TargetId;
    public int TargetId2;
    public string En;
    public string JP;

    public Word(int id)
    {
        Id = id;
        TargetType = 0;
        TargetId = 0;
        TargetId2 = 0;
        En = string.Empty;
        JP = string.Empty;
    }
}

public class WordManager : MonoBehaviour
{
    private static WordManager instance;

    /// <summary>
    /// The setter is empty, so assigning Instance has no effect.
    /// </summary>
    public static WordManager Instance { get => instance; set { } }

    private string KeyStoreLanguage = "CurrentLanguage";
    public static LANGUAGE_TYPE currentLanguage = LANGUAGE_TYPE.EN;
    static Word[] words;

    private void Awake()
    {
        // Only the first instance loads data and survives scene loads; a later one destroys only
        // this component.
        if (instance == null)
        {
            instance = this;
            LoadWordSave();
            LoadCsv();
            SortData();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(this);
        }
    }

    //Tiền nâng lv
    private double Cost(int currentlv, int howmanyLvToBuy)
    {
        float coefficient = 5;
        // This is a geometric sum of 5·1.062^k over the bought levels. From level 0, buying 1
        // costs 5·(1.062−1)/0.062 = 5, and buying 2 costs about 10.31.
        double res = ((coefficient * (Mathf.Pow(1.062f, (currentlv + howmanyLvToBuy)) - Mathf.Pow(1.062f, currentlv))) / 0.062f);
        return res;
    }

    void LoadCsv()
    {
        // The grid is indexed [column, row], and row 0 is a header. Columns 0 to 3 hold Id,
        // TargetType, TargetId and TargetId2, column 4 holds English and column 5 Japanese. A
        // non-numeric id cell makes int.Parse throw.
        TextAsset csvFile = Resources.Load("CSV/mst_Word") as TextAsset;
        string[,] grid = CSVReader.SplitCsvGrid(csvFile.text);
        // If the last row index is 5, the array has 4 slots filled from rows 1 to 4; the row at
        // the upper bound is not read.
        words = new Word[(grid.GetUpperBound(1)) - 1];
        for (int i = 1; i < grid.GetUpperBound(1); i++)
        {
            words[i - 1].Id = int.Parse(grid[0, i]);
            words[i - 1].TargetType = int.Parse(grid[1, i]);
            words[i - 1].TargetId = int.Parse(grid[2, i]);
            words[i - 1].TargetId2 = int.Parse(grid[3, i]);
            words[i - 1].En = grid[4, i];
            words[i - 1].JP = grid[5, i];
        }
    }
    void SortData()
    {
        // Swaps into ascending Id order in O(n²) time; GetWordById depends on this order.
        for (int i = 0; i < words.Length - 1; i++)
        {
            for (int j = i + 1; j < words.Length; j++)
            {
                if (words[i].Id > words[j].Id)
                {
                    Word temp = words[i];
                    words[i] = words[j];
                    words[j] = temp;
                }
            }
        }
    }
    void LoadWordSave()
    {
        // A saved value wins; otherwise the system language decides once and is stored, so later
        // launches keep it.
        if (PlayerPrefs.HasKey(KeyStoreLanguage))
        {
            currentLanguage = (LANGUAGE_TYPE)PlayerPrefs.GetInt(KeyStoreLanguage);
        }
        else
        {
            currentLanguage = LANGUAGE_TYPE.EN;
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Japanese:
                    currentLanguage = LANGUAGE_TYPE.JP;
                    break;

                default:
                    currentLanguage = LANGUAGE_TYPE.EN;
                    break;
            }

            PlayerPrefs.SetInt(KeyStoreLanguage, (int)currentLanguage);
        }
    }
    /// <summary>
    /// Fills slot id from one split row, using the same column order as LoadCsv; id must fall
    /// inside words.
    /// </summary>
    void AddWord(string[] item, int id)
    {
        words[id].Id = int.Parse(item[0]);
        Debug.Log(id.ToString());
        words[id].TargetType = int.Parse(item[1]);
        words[id].TargetId = int.Parse(item[2]);
        words[id].TargetId2 = int.Parse(item[3]);
        words[id].En = item[4];
        words[id].JP = item[5];
    }
    public static Word GetWord(int category, int id, int id2 = 0)
    {
        // Returns the first match in Id order.
        for (int i = 0; i < words.Length; i++)
        {
            if (words[i].TargetType == category && words[i].TargetId == id && words[i].TargetId2 == id2)
            {
                return words[i];
            }
        }

        Debug.LogError("Get word Null " + category + "  " + id + " " + id2);
        // On a miss it logs and falls back to the word with the smallest Id; the table must not be
        // empty.
        return words[0];
    }
    public static Word GetWordById(int id)
    {
        int left = 0, right = words.Length - 1;
        while (left <= right)
        {
            // For Ids [1, 3, 7] and id 7, mid becomes 1 and then 2, which matches.
            int mid = (left + right) / 2;
            if (id == words[mid].Id)
            {
                return words[mid];
            }
            if (id < words[mid].Id)
            {
                right = mid - 1;
            }
            else if (id > words[mid].Id)
            {
                left = mid + 1;
            }
        }

        Debug.LogError("Get word null " + id);
        return words[0];
    }

    public static string GetText(Word word)
    {
        switch (currentLanguage)
        {
            case LANGUAGE_TYPE.EN:
                return word.En;
            // Every language other than EN reads the JP column.
            default:
                return word.JP;
        }
    }
    public static string GetTextHasValue(Word word, double value)
    {
        string text = GetText(word);
        // When "[n]%" is present only that form is replaced, so a plain "[n]" in the same text
        // stays as it is.
        if (text.Contains("[n]%"))
        {
            return text.Replace("[n]%", Carry.ConvertToPercent(value));
        }
        return text.Replace("[n]", Carry.Convert(value));
    }
    public static string GetTextHasValue(Word word, double value, double value2)
    {
        string text = GetText(word);
        // Missing tags leave the text unchanged.
        string newText = text.Replace("[n1]", Carry.Convert(value));
        newText = newText.Replace("[n2]", Carry.Convert(value2));
        return newText;
    }


    #region === CHANGE LANGUAGUE ===
    public void ChangeLanguage(LANGUAGE_TYPE language)
    {
        if (language != currentLanguage)
        {
            // The static language is set before posting, so listeners that call GetText in their
            // handler already get the new language.
            currentLanguage = language;
            EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_WORD, this, currentLanguage);
            PlayerPrefs.SetInt(KeyStoreLanguage, (int)currentLanguage);
        }
    }
    #endregion
}
