/*
 * Parses one quest row and scales its reward, and for condition type 3 its goal as well, by the
 * current stage's normal-mob gold.
 */
using System.Globalization;
public class QuestData
{
    public QuestData(string[] item)
    {
        Id = int.Parse(item[0]);
        TypeEffect = int.Parse(item[1]);
        EffectId = int.Parse(item[2]);
        EffectBase = float.Parse(item[3], CultureInfo.InvariantCulture);
        ConditionType = int.Parse(item[4]);
        ConditionBase = double.Parse(item[5], CultureInfo.InvariantCulture);

        WordName = WordManager.GetWord(19, ConditionType, 0);
    }

    public int Id { get; set; }
    public int TypeEffect { get; set; }
    public int EffectId { get; set; }
    public float EffectBase { get; set; }
    public double EffectFinal { get; set; }
    public int ConditionType { get; set; }
    public double ConditionBase { get; set; }
    public double ConditionFinal { get; set; }
    public double ValueCurrent { get; set; }
    public Word WordName { get; set; }

    public void CalCondition()
    {
        // Recalculating the condition restarts progress at 0, unlike CalEffectFinal, which
        // rescales only the reward.
        ValueCurrent = 0;
        double goldMobNormal = StageManager.Instance.GetMobGoldNormal;

        EffectFinal = EffectBase * goldMobNormal;

        switch (ConditionType)
        {
            case 3:
                // E.g. ConditionBase 50 with normal-mob gold 200 requires 10000; every other
                // condition type uses the base as it is.
                ConditionFinal = ConditionBase * goldMobNormal;
                break;

            default:
                ConditionFinal = ConditionBase;
                break;
        }
    }

    public void CalEffectFinal()
    {
        double goldMobNormal = StageManager.Instance.GetMobGoldNormal;
        EffectFinal = EffectBase * goldMobNormal;
    }
}
