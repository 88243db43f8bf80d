/*
 * Loads the option table from mst_EquipOption and last session's rolled options when the single
 * instance wakes. Per item id, the rolled options live in the options dictionary. AdNewEquip fills
 * an entry, SellEquip removes one and OnNewReset empties them all. Each change rewrites the whole
 * saved string through SaveOption, and LoadOption parses that same format back.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Rolls and keeps the extra options of hero items (rank - 1 of them, from mst_EquipOption), saved
/// in PlayerPrefs as one string.
/// </summary>
public class EquipOptionManager : MonoBehaviour
{
    public static EquipOptionManager Instance { get { return instance; } set { } }
    static EquipOptionManager instance = null;

    EquipOption[] optionCsv;
    Dictionary<int, List<EquipOption>> options = new Dictionary<int, List<EquipOption>>();
    string KeyOption = "EquipOption";

    private void Awake()
    {
        if (instance == null)
        {
            // The first instance is kept across scenes; later copies are destroyed below, so only
            // one dictionary writes to the saved key.
            instance = this;
            DontDestroyOnLoad(gameObject);
            LoadCsv();
            LoadOption();
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void LoadCsv()
    {
        TextAsset txt = Resources.Load("CSV/mst_EquipOption") as TextAsset;
        string[] lines = txt.text.Split('\n');
        optionCsv = new EquipOption[lines.Length - 1];
        for (int i = 1; i < lines.Length; i++)
        {
            string[] row = lines[i].Split(',');
            // Column 0 is not read. The value uses invariant culture, so "0.5" parses the same
            // under any device locale.
            optionCsv[i - 1] = new EquipOption(int.Parse(row[1]), int.Parse(row[2]), float.Parse(row[3], CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Saved as "equipId:type,target,value;type,target,value|equipId:..." .
    /// </summary>
    void SaveOption()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<int, List<EquipOption>> pair in options)
        {
            // Separators go between entries, not after them. For example, items 5 and 7, with 7
            // having no options, give "5:1,2,0.5|7:".
            if (sb.Length > 0)
            {
                sb.Append('|');
            }
            sb.Append(pair.Key).Append(':');
            for (int i = 0; i < pair.Value.Count; i++)
            {
                EquipOption op = pair.Value[i];
                if (i > 0)
                {
                    sb.Append(';');
                }
                sb.Append(op.EffectType).Append(',').Append(op.EffectTarget).Append(',');
                // The "R" round-trip format makes the float read back by LoadOption equal the one
                // written.
                sb.Append(op.EffectFinal.ToString("R", CultureInfo.InvariantCulture));
            }
        }
        PlayerPrefs.SetString(KeyOption, sb.ToString());
    }

    void LoadOption()
    {
        // Cleared first, so a reload replaces the dictionary instead of merging into it.
        options.Clear();
        if (!PlayerPrefs.HasKey(KeyOption))
        {
            return;
        }
        string text = PlayerPrefs.GetString(KeyOption);
        // An empty string means no items. Splitting it would give one empty piece with no ':' to
        // parse.
        if (text.Length == 0)
        {
            return;
        }
        string[] equips = text.Split('|');
        for (int i = 0; i < equips.Length; i++)
        {
            string[] part = equips[i].Split(':');
            List<EquipOption> lst = new List<EquipOption>();
            // An item with no options is saved as "id:", which leaves part[1] empty.
            if (part[1].Length > 0)
            {
                string[] ops = part[1].Split(';');
                for (int j = 0; j < ops.Length; j++)
                {
                    string[] v = ops[j].Split(',');
                    lst.Add(new EquipOption(int.Parse(v[0]), int.Parse(v[1]), float.Parse(v[2], CultureInfo.InvariantCulture)));
                }
            }
            // The indexer is used, so a repeated id keeps its last list instead of throwing.
            options[int.Parse(part[0])] = lst;
        }
    }

    /// <summary>
    /// Rolls rank - 1 different options for a new item.
    /// </summary>
    public void AdNewEquip(EquipHeroData equip)
    {
        // Every table row index is listed and each drawn one is removed, so one item never gets
        // the same row twice. For example, rank 3 with 10 rows draws from 10, then from 9.
        List<int> free = new List<int>();
        for (int i = 0; i < optionCsv.Length; i++)
        {
            free.Add(i);
        }
        List<EquipOption> lst = new List<EquipOption>();
        for (int n = 0; n < equip.Rank - 1; n++)
        {
            int index = Random.Range(0, free.Count);
            EquipOption row = optionCsv[free[index]];
            free.RemoveAt(index);
            // This is a copy, so changing an item's option leaves the table row untouched.
            lst.Add(new EquipOption(row.EffectType, row.EffectTarget, row.EffectFinal));
        }
        // Replaces any earlier list kept for the same id.
        options[equip.Id] = lst;
        SaveOption();
    }

    /// <summary>
    /// The options of an item id; an empty list when it has none.
    /// </summary>
    public List<EquipOption> GetEquip(int equipId)
    {
        List<EquipOption> lst;
        if (options.TryGetValue(equipId, out lst))
        {
            // Returns the kept list itself; edits to it are written out only at the next
            // SaveOption.
            return lst;
        }
        // A fresh list on each call that is not stored in the dictionary.
        return new List<EquipOption>();
    }

    public void SellEquip(EquipHeroData equip)
    {
        // Saves only when the id was actually present.
        if (options.Remove(equip.Id))
        {
            SaveOption();
        }
    }

    public void OnNewReset()
    {
        options.Clear();
        // Writes an empty string, which LoadOption reads as no items.
        SaveOption();
    }
}
