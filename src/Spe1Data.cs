/*
 * Holds one twelve-column row describing an item with two effects, then derives effect values for
 * the current and next level, the upgrade cost and the salvage figures. Effect601 is assigned from
 * outside and must be set before CalEffect or NextEffect1, since effect 1 is scaled by it while
 * effect 2 is not.
 */
using UnityEngine;
using System;
using System.Globalization;

public class Spe1Data
{
    public Spe1Data(string[] item)
    {
        Id = int.Parse(item[0]);
        Effect1Type = int.Parse(item[1]);
        Effect1Target = int.Parse(item[2]);
        Effect1Base = float.Parse(item[3], CultureInfo.InvariantCulture);
        UpEffect1Num = float.Parse(item[4], CultureInfo.InvariantCulture);
        Effect2Type = int.Parse(item[5]);
        Effect2Target = int.Parse(item[6]);
        Effect2Base = float.Parse(item[7], CultureInfo.InvariantCulture);
        UpEffect2Num = float.Parse(item[8], CultureInfo.InvariantCulture);

        CostBase = float.Parse(item[9], CultureInfo.InvariantCulture);
        CostRate = float.Parse(item[10], CultureInfo.InvariantCulture);
        LvLimit = int.Parse(item[11]);

        WordName = WordManager.GetWord(8, Id, 0);
        WordEf1 = WordManager.GetWord(16, Effect1Type, Effect1Target);
        WordEf2 = WordManager.GetWord(16, Effect2Type, Effect2Target);
    }

    public int Id { get; set; }
    public int Effect1Type { get; set; }
    public int Effect1Target { get; set; }
    public float Effect1Base { get; set; }
    public float UpEffect1Num { get; set; }
    public int Effect2Type { get; set; }
    public int Effect2Target { get; set; }
    public float Effect2Base { get; set; }
    public float UpEffect2Num { get; set; }

    public float CostBase { get; set; }
    public float CostRate { get; set; }
    public int LvLimit { get; set; }

    public int Level { get; set; }
    public float Effect1Final { get; set; }
    public float Effect2Final { get; set; }
    public double CostFinal { get; set; }
    public double CostSalvage { get; set; }
    public double RelicGet { get; set; }

    public EffectData Effect601 { get; set; }

    public Word WordName { get; set; }
    public Word WordEf1 { get; set; }
    public Word WordEf2 { get; set; }

    public void CalEffect()
    {
        Effect1Final = CalEf1(Level);
        Effect2Final = CalEf2(Level);
    }

    public void CalCost()
    {
        // Cost grows as a power of the next level; e.g. base 10, rate 2 and level 2 give 10·3² =
        // 90.
        CostFinal = CostBase * Math.Pow(Level + 1, CostRate);
        CostFinal = Common.RoundUp(CostFinal);
    }

    public float NextEffect1()
    {
        // -1 signals the level cap, and LvLimit 0 means no cap.
        if (Level >= LvLimit && LvLimit != 0)
        {
            return -1;
        }
        return CalEf1(Level + 1);
    }

    public float NextEffect2()
    {
        if (Level >= LvLimit && LvLimit != 0)
        {
            return -1;
        }
        return CalEf2(Level + 1);
    }

    public void CalCostSalvage()
    {
        RelicGet = Spe1Manager.Instance.GetDevCost(this);
        // Salvage cost is 20 times Spe1Manager.NumOwner, e.g. 3 gives 60, while RelicGet comes
        // from Spe1Manager.GetDevCost.
        CostSalvage = 20 * Spe1Manager.Instance.NumOwner;
        CostSalvage = Common.RoundUp(CostSalvage);
    }

    private float CalEf1(int level)
    {
        // Effect 1 adds UpEffect1Num for every level, level 0 included; e.g. base 5, step 1, level
        // 2 and multiplier 1 give 7.
        return (Effect1Base + UpEffect1Num * level) * (float)Effect601.EffectValue;
    }

    private float CalEf2(int level)
    {
        // Effect 2 counts from level 1, so level 1 yields Effect2Base and level 0 yields one step
        // below it.
        return (Effect2Base + UpEffect2Num * (level - 1));
    }
}
