using System.Globalization;
/// <summary>
/// One row of mst_EquipHero: an item that can drop, its rank, drop weight and main effect.
/// </summary>
public class EquipHeroDataCsv
{
    public EquipHeroDataCsv(string[] row)
    {
        Id = int.Parse(row[0]);
        EquipType = int.Parse(row[1]);
        Rank = int.Parse(row[2]);
        Probability = int.Parse(row[3]);
        EffectType = int.Parse(row[4]);
        EffectTarget = int.Parse(row[5]);
        EffectBase = float.Parse(row[6], CultureInfo.InvariantCulture);
        EffectUp = float.Parse(row[7], CultureInfo.InvariantCulture);
    }

    public int Id { get; set; }
    public int EquipType { get; set; }
    public int Rank { get; set; }
    public int Probability { get; set; }
    public int EffectType { get; set; }
    public int EffectTarget { get; set; }
    public float EffectBase { get; set; }
    public float EffectUp { get; set; }
}
