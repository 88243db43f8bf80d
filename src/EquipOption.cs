/// <summary>
/// An extra effect rolled for one hero item.
/// </summary>
public class EquipOption
{
    public EquipOption(int effectType, int effectTarget, float effectFinal)
    {
        EffectType = effectType;
        EffectTarget = effectTarget;
        EffectFinal = effectFinal;
    }

    public int EffectType { get; set; }
    public int EffectTarget { get; set; }
    public float EffectFinal { get; set; }
}
