/*
 * Describes one skill parsed from an eight-column row and derives its level-dependent effect,
 * duration, cooldown, mana and upgrade cost. GetEffect must run before CalData, because every
 * calculation reads the effect records it fetches for this skill id.
 */
using UnityEngine;
using System;
using System.Globalization;

public class SkillData
{
    private float EffectBase;
    private float EffectRate;
    private float ActiveTimeBase;
    private float CooldownTimeBase;
    private float ManaBase;
    private double CostBase;

    EffectData Effect801;
    EffectData Effect802;
    EffectData Effect803;
    EffectData Effect804;
    EffectData Effect805;

    public SkillData(string[] item)
    {
        Id = int.Parse(item[0]);
        EffectBase = float.Parse(item[1], CultureInfo.InvariantCulture);
        EffectRate = float.Parse(item[2], CultureInfo.InvariantCulture);
        ActiveTimeBase = float.Parse(item[3], CultureInfo.InvariantCulture);
        CooldownTimeBase = float.Parse(item[4], CultureInfo.InvariantCulture);
        ManaBase = float.Parse(item[5], CultureInfo.InvariantCulture);
        UnlockLv = int.Parse(item[6]);
        CostBase = double.Parse(item[7], CultureInfo.InvariantCulture);

        WordName = WordManager.GetWord(6, Id, 0);
        WordEffect = WordManager.GetWord(7, Id, 0);
    }

    public int Id { get; set; }
    public int UnlockLv { get; set; }
    public int Level { get; set; }
    public float EffectFinal { get; set; }
    public float ActiveTimeFinal { get; set; }
    public float CooldownTimeFinal { get; set; }
    public float ManaFinal { get; set; }
    public double CostFinal { get; set; }
    public Word WordName { get; set; }
    public Word WordEffect { get; set; }


    public void GetEffect()
    {
        Effect801 = EffectManager.Instance.GetEffectData(801, Id);
        Effect802 = EffectManager.Instance.GetEffectData(802, Id);
        Effect803 = EffectManager.Instance.GetEffectData(803, Id);
        Effect804 = EffectManager.Instance.GetEffectData(804, Id);
        Effect805 = EffectManager.Instance.GetEffectData(805, Id);
    }

    public void CalData()
    {
        CalActiveTime();
        CalCooldownTime();
        CalMana();
        CalEffect();
        CalCost();
    }
    private void CalEffect()
    {
        if (Level != 0)
        {
            // Level 0 shows the unscaled base; from level 1 each further level adds EffectRate and
            // effect 801 scales the sum, e.g. base 10, rate 2, level 3 and multiplier 1.5 give 21.
            EffectFinal = (EffectBase + EffectRate * (Level - 1)) * (float)Effect801.EffectValue;
        }
        else
        {
            EffectFinal = EffectBase;
        }
    }

    private void CalActiveTime()
    {
        ActiveTimeFinal = ActiveTimeBase + (float)Effect802.EffectValue;
    }

    private void CalCooldownTime()
    {
        CooldownTimeFinal = CooldownTimeBase - (float)Effect803.EffectValue;
    }

    private void CalMana()
    {
        if (Level != 0)
        {
            // Mana cost rises by 2 per level above 1, and effect 804 subtracts a flat amount.
            ManaFinal = ManaBase + 2 * (Level - 1) - (float)Effect804.EffectValue;
        }
        else
        {
            ManaFinal = ManaBase - (float)Effect804.EffectValue;
        }
    }

    private void CalCost()
    {
        // Each level multiplies cost by 1.075^130 on top of the unlock level's 1.075^UnlockLv, and
        // effect 805 discounts it as a fraction; level 0 with UnlockLv 50 costs CostBase·1.075^50.
        CostFinal = CostBase * Math.Pow(1.075f, UnlockLv + Level * 130) * (1f - Effect805.EffectValue);
        CostFinal = Common.RoundUp(CostFinal);
    }
}
