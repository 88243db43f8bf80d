/// <summary>
/// Derives maximum mana and mana recovery from fixed bases plus flat bonuses from effects 305 and
/// 306.
/// </summary>
public class ManaData
{
    public ManaData()
    {
        Effect305 = EffectManager.Instance.GetEffectData(305, 0);
        Effect306 = EffectManager.Instance.GetEffectData(306, 0);
    }

    public float ManaMax { get; set; }
    public float ManaValue { get; set; }
    public float ManaRecoveryFinal { get; set; }

    private EffectData Effect305;
    private EffectData Effect306;

    private float ManaBase = 30;
    private float ManaRecovery = 2f;

    public void CalManaMax(int num)
    {
        // Each unit of num adds 30; e.g. num 2 with effect 305 at 10 gives 100, while num 0 forces
        // 0 whatever the bonus.
        ManaMax = ManaBase + num * 30 + (float)Effect305.EffectValue;
        if(num == 0)
        {
            ManaMax = 0;
        }
    }

    public void CalManaRecovery()
    {
        ManaRecoveryFinal = ManaRecovery + (float)Effect306.EffectValue;
    }

}
