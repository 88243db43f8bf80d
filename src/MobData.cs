/*
 * Rolls and computes a single mob's stats for a stage and wave. CalData marks wave 0 as a boss and
 * rolls rarity for non-bosses. It then derives HP, gold and boss time from exponential stage
 * curves and from multipliers on ten effect records fetched in the constructor. Gold is based on
 * the stage's normal-mob HP, so the two curves move together. The getters hold meaningful values
 * only after CalData.
 */
using UnityEngine;
using System;

public class MobData
{
    public MobData()
    {
        Effect102 = EffectManager.Instance.GetEffectData(102, 0);
        Effect103 = EffectManager.Instance.GetEffectData(103, 0);
        Effect111 = EffectManager.Instance.GetEffectData(111, 0);
        Effect112 = EffectManager.Instance.GetEffectData(112, 0);
        Effect121 = EffectManager.Instance.GetEffectData(121, 0);
        Effect131 = EffectManager.Instance.GetEffectData(131, 0);
        Effect141 = EffectManager.Instance.GetEffectData(141, 0);
        Effect122 = EffectManager.Instance.GetEffectData(122, 0);
        Effect132 = EffectManager.Instance.GetEffectData(132, 0);
        Effect142 = EffectManager.Instance.GetEffectData(142, 0);
    }

    public double HpFinal { get { return hpFinal; } }
    public double GoldFinal { get { return goldFinal; } }
    public float BossTimeFinal { get { return bossTimeFinal; } }
    public bool IsRare { get { return isRare; } }
    public bool IsBoss { get { return isBoss; } }

    EffectData Effect102;
    EffectData Effect103;
    EffectData Effect111;
    EffectData Effect112;
    EffectData Effect121;
    EffectData Effect131;
    EffectData Effect141;
    EffectData Effect122;
    EffectData Effect132;
    EffectData Effect142;


    private float rareProbBase = 0.01f;
    private float bossTimeBase = 30;
    private float rareProbFinal;
    private float bossTimeFinal;
    private double hpFinal;
    private double goldFinal;
    private bool isRare;
    private bool isBoss;

    public void CalData(int stage, int wave)
    {
        // Rarity is rolled after boss status is known, because bosses never roll rarity.
        isBoss = wave == 0;

        isRare = CalRareProbability();

        hpFinal = CalHp(stage, isBoss, isRare);
        goldFinal = CalGold(stage, isBoss, isRare);
        CalBossTime();
    }

    private bool CalRareProbability()
    {
        if (!isBoss)
        {
            rareProbFinal = rareProbBase + (float)Effect102.EffectValue;
            int rand = UnityEngine.Random.Range(0, 100);
            // Random.Range with ints excludes 100, so rand is 0–99; a final chance of 0.05 lets
            // values 0–4 succeed, 5 of 100.
            return rand < (rareProbFinal * 100);
        }

        return false;
    }

    private void CalBossTime()
    {
        // For non-boss waves, bossTimeFinal keeps whatever an earlier boss wave set.
        if (isBoss)
        {
            bossTimeFinal = bossTimeBase + (float)Effect103.EffectValue;
        }
    }

    private double CalHp(int stage, bool boss, bool rare)
    {
        int rateBoss = CalHpRate(stage, boss);
        // Growth is 1.39 per stage up to 115 and 1.13 per stage beyond 150, so between 115 and 150
        // HP stays at the stage-115 value; stage 1 normal gives 17.5·1.39 ≈ 24.3 before effects.
        double temp = (rateBoss * 17.5f) * Math.Pow(1.39f, Common.Min(stage, 115)) * Math.Pow(1.13f, Common.Max(stage - 150, 0));
        if (boss)
        {
            // Effect 111 applies to every kind of mob; 121, 131 and 141 reduce only boss, rare or
            // normal HP respectively.
            temp *= (1.0f - Effect111.EffectValue - Effect121.EffectValue);
        }
        else if (rare)
        {
            temp *= (1.0f - Effect111.EffectValue - Effect131.EffectValue);
        }
        else
        {
            temp *= (1.0f - Effect111.EffectValue - Effect141.EffectValue);
        }

        temp = Common.RoundUp(temp);
        return temp;
    }

    private double CalGold(int stage, bool boss, bool rare)
    {
        int rateBoss = CalGoldRate(stage, boss, rare);

        // Normal-mob HP is used even for bosses and rares, so their bonus comes only from the gold
        // rate and effects; the stage term stops growing at 150.
        double temp = rateBoss * (MobNormalHp(stage) * 0.008f + 0.0002f * Common.Min(stage, 150));

        if (boss)
        {
            temp *= Effect112.EffectValue * Effect122.EffectValue;
        }
        else if (rare)
        {
            temp *= Effect112.EffectValue * Effect132.EffectValue;
        }
        else
        {
            temp *= Effect112.EffectValue * Effect142.EffectValue;
        }

        temp = Common.RoundUp(temp);

        // Doubling happens after rounding, and MobNormalGold is doubled as well.
        if (StageManager.Instance.IsDouble)
        {
            temp *= 2;
        }

        return temp;
    }

    public double MobNormalGold(int stage)
    {
        return CalGold(stage, false, false);
    }

    public double MobNormalHp(int stage)
    {
        return CalHp(stage, false, false);
    }

    private int CalHpRate(int stage, bool boss)
    {
        if (!boss)
        {
            return 1;
        }
        // The boss HP multiplier cycles with the stage's last digit: 1 or 6 → 2, 2 or 7 → 4, 3 or
        // 8 → 6, 4 or 9 → 8, 0 or 5 → 10.
        int stage10 = stage % 10;

        int rate = 1;
        switch (stage10)
        {
            case 1:
            case 6:
                rate = 2; break;

            case 2:
            case 7:
                rate = 4; break;

            case 3:
            case 8:
                rate = 6; break;

            case 4:
            case 9:
                rate = 8; break;

            default:
                rate = 10; break;
        }

        return rate;
    }

    private int CalGoldRate(int stage, bool boss, bool rare)
    {
        // Rare is checked first, so a mob passed as both rare and boss gets 10, not 3.
        if (rare)
        {
            return 10;
        }
        else if (!boss)
        {
            return 1;
        }
        return 3;
    }
}
