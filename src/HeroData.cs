/*
 * Computes a hero's attack, level-up cost and crit stats from its level and from effect records
 * fetched once from EffectManager in the constructor. CalCost picks how many levels to buy from
 * Common.m_Buy and prices them with a geometric sum. It then calls CalAtkUp, which reads the
 * LevelUp count that CalCost has just set to price the attack gain, so the two must run in that
 * order.
 */
using System;

public class HeroData
{
    public HeroData()
    {
        Lv = 1;
        AtkBase = 1;
        CostBase = 5;
        // This value replaces the 0.05 field initializer, because field initializers run before
        // the constructor body.
        CritRateBase = 0.02f;
        CritEffectBase = 2f;
        LevelUp = 1;
        Effect201 = EffectManager.Instance.GetEffectData(201, 0);
        Effect202 = EffectManager.Instance.GetEffectData(202, 0);
        Effect301 = EffectManager.Instance.GetEffectData(301, 0);
        Effect302 = EffectManager.Instance.GetEffectData(302, 0);
        Effect303 = EffectManager.Instance.GetEffectData(303, 0);
        Effect304 = EffectManager.Instance.GetEffectData(304, 0);
    }

    public int LevelUp { get; set; }
    public int Lv { get; set; }
    public double AtkFinal { get; set; }
    public double CostFinal { get; set; }
    public float CritRateFinal { get; set; }
    public float CritEffectFinal { get; set; }
    public double AtkUp { get; set; }
    public BuffData BuffNext { get; set; }
    public BuffData BuffPre { get; set; }

    private EffectData Effect201;
    private EffectData Effect202;
    private EffectData Effect301;
    private EffectData Effect302;
    private EffectData Effect303;
    private EffectData Effect304;

    private double AtkBase = 1;
    private double CostBase = 5;
    private float CritRateBase = 0.05f;
    private float CritEffectBase = 2f;


    public void CalAtk()
    {
        AtkFinal = CalAtkFinal(Lv);
    }

    public void CalCost()
    {
        switch (Common.m_Buy)
        {
            case TYPE_BUY.Buy1:
                CalCostLv(Lv, 1);
                break;

            case TYPE_BUY.Buy10:
                CalCostLv(Lv, 10);
                break;

            case TYPE_BUY.Buy100:
                CalCostLv(Lv, 100);
                break;

            default:
                CalMaxLevel(ResourceManager.Instance.GetResource(1).ValueCurrent);
                break;
        }

        CalAtkUp();
    }

    public void CalCritRate()
    {
        CritRateFinal = CritRateBase * (float)Effect303.EffectValue;
    }

    public void CalCritEffect()
    {
        CritEffectFinal = CritEffectBase * (float)Effect304.EffectValue;
    }


    private double CalAtkFinal(int level)
    {
        // Attack grows linearly with level; e.g. level 10 with effect 301 at 1 and effect 201 at
        // 0.5 gives 15 before rounding.
        double temp = AtkBase * level * Effect301.EffectValue * (1 + Effect201.EffectValue);
        temp = Common.RoundUp(temp);
        return temp;
    }

    private void CalCostLv(int level, int howmanyLvToBuy)
    {
        LevelUp = howmanyLvToBuy;
        // Sums CostBase·1.062^k for k from level to level+n−1 as a geometric series, discounted by
        // effects 202 and 302; level 1, buying one level with no discount, gives 5·1.062 = 5.31
        // before rounding.
        CostFinal = CostBase * (Math.Pow(1.062f, level + howmanyLvToBuy) - Math.Pow(1.062f, level)) / (0.062f) * (1 - Effect202.EffectValue - Effect302.EffectValue);
        CostFinal = Common.RoundUp(CostFinal);
    }

    private void CalMaxLevel(double res)
    {

        // Prices a single level first; if that already costs at least res, LevelUp stays 1 and
        // CostFinal shows the single-level price.
        CalCostLv(Lv, 1);

        if (CostFinal < res)
        {
            // Inverts the cost sum to find the highest level whose total cost fits res; with Lv 1,
            // res 100 and no discount, temp ≈ 2.302 and log ≈ 13.86, so a result of 13 gives
            // LevelUp 12, costing about 90.6.
            double temp = res / (CostBase * (1 - Effect202.EffectValue - Effect302.EffectValue)) * 0.062f + Math.Pow(1.062f, Lv);
            double log = Math.Log(temp) / Math.Log(1.062f);
            log = Common.RoundDown(log);
            LevelUp = (int)log - Lv;
            CalCostLv(Lv, LevelUp);

        }

    }

    private void CalAtkUp()
    {
        int toLevel = Lv + LevelUp;
        AtkUp = CalAtkFinal(toLevel) - CalAtkFinal(Lv);
        // The attack difference is scaled by BuffManager's factor for the range of levels crossed.
        AtkUp = AtkUp * BuffManager.Instance.GetValueUpHeroBuff(Lv, toLevel);
    }
}
