using System;

/// <summary>
/// One owned hero item. Saved with BinaryFormatter by EquipHeroManager, so it holds only plain
/// serializable values.
/// </summary>
[Serializable]
public class EquipHeroData
{
    public EquipHeroData(EquipHeroDataCsv csv, int level, int id)
    {
        Id = id;
        IdCsv = csv.Id;
        EquipType = csv.EquipType;
        Rank = csv.Rank;
        Level = level;
        EffectType = csv.EffectType;
        EffectTarget = csv.EffectTarget;
        // Level 1 gives the base value; each level above adds EffectUp.
        EffectFinal = csv.EffectBase + csv.EffectUp * (level - 1);
        IsEquip = false;
        GetWord();
    }

    public int Id { get; set; }
    public int IdCsv { get; set; }
    public int EquipType { get; set; }
    public int Rank { get; set; }
    public int Level { get; set; }
    public int EffectType { get; set; }
    public int EffectTarget { get; set; }
    public float EffectFinal { get; set; }
    public bool IsEquip { get; set; }
    public Word WordName { get; set; }
    public Word WordRank { get; set; }

    /// <summary>
    /// Reads the name and rank words again from the word table.
    /// </summary>
    public void GetWord()
    {
        WordName = WordManager.GetWord(10, IdCsv, 0);
        WordRank = WordManager.GetWord(11, Rank, 0);
    }
}
