using System.Globalization;
/// <summary>
/// One row of mst_TypeEffect: an effect type for a target and its current value.
/// </summary>
public class EffectData
{
    public EffectData(string[] row)
    {
        Id = int.Parse(row[0]);
        TargetId = int.Parse(row[1]);
        EffectType = Id;
        valueBase = double.Parse(row[2], CultureInfo.InvariantCulture);
        ConvertText = row[3];
        EffectValue = valueBase;
    }

    public int Id { get; set; }
    public int TargetId { get; set; }
    public int EffectType { get; set; }
    public string ConvertText { get; set; }
    public double EffectValue { get; set; }

    // 1 for multipliers, 0 for additions.
    private double valueBase;

    public void CalValue(float value)
    {
        EffectValue += value;
    }

    public void RemoveValue(float value)
    {
        EffectValue -= value;
    }

    public void OnReset()
    {
        EffectValue = valueBase;
    }
}
