/*
 * Parses one login-bonus row (id, effect type, effect id, value) and computes its final value,
 * scaling effect id 1 by the current stage's normal-mob gold.
 */
using System.Globalization;
public class LoginBonusData
{
    public LoginBonusData(string[] item)
    {
        Id = int.Parse(item[0]);
        EffectType = int.Parse(item[1]);
        EffectId = int.Parse(item[2]);
        EffectValue = double.Parse(item[3], CultureInfo.InvariantCulture);
        isComplete = false;

    }

    public int Id { get; set; }
    public int EffectType { get; set; }
    public int EffectId { get; set; }
    public double EffectValue { get; set; }
    public double EffectValueFinal { get; set; }

    public bool isComplete { get; set; }

    public void CalEffect()
    {
        if (EffectId == 1)
        {
            // E.g. value 50 with normal-mob gold 200 gives 10000; every other effect id keeps the
            // raw value.
            EffectValueFinal = EffectValue * StageManager.Instance.GetMobGoldNormal;
        }
        else
        {
            EffectValueFinal = EffectValue;
        }
    }
}
