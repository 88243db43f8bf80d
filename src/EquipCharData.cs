using System.Globalization;
/// <summary>
/// One helper equipment piece from mst_EquipChar. Level 0 means not owned; the level is loaded
/// and saved by EquipCharManager.
/// </summary>
public class EquipCharData
{
    public EquipCharData(string[] row)
    {
        Id = int.Parse(row[0]);
        TargetId = int.Parse(row[1]);
        EffectType = int.Parse(row[2]);
        EffectBase = float.Parse(row[3], CultureInfo.InvariantCulture);
    }

    public int Id { get; set; }
    public int TargetId { get; set; }
    public int EffectType { get; set; }
    public float EffectBase { get; set; }
    public int Level { get; set; }
    public double EffectFinal { get; set; }

    public void CalEffect()
    {
        EffectFinal = EffectBase * Level;
    }
}
