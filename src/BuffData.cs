using System.Globalization;
/// <summary>
/// One row of mst_Buff. TargetId 0 is the hero, N is helper N; Type 1 is a level buff that
/// multiplies its owner's damage by EffectBase, Type 2 a personal buff of a helper that adds
/// EffectBase to the effect EffectType/EffectId once bought.
/// </summary>
public class BuffData
{
    public BuffData(string[] row)
    {
        Id = int.Parse(row[0]);
        TargetId = int.Parse(row[1]);
        Type = int.Parse(row[2]);
        ConditionLv = int.Parse(row[3]);
        EffectType = int.Parse(row[4]);
        EffectId = int.Parse(row[5]);
        EffectBase = float.Parse(row[6], CultureInfo.InvariantCulture);

        WordEffect = WordManager.GetWord(16, EffectType, EffectId);
    }

    public int Id { get; set; }
    public int TargetId { get; set; }
    public int Type { get; set; }
    public int ConditionLv { get; set; }
    public int EffectType { get; set; }
    public int EffectId { get; set; }
    public float EffectBase { get; set; }
    public bool IsUnlock { get; set; }
    public Word WordEffect { get; set; }
}
