using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One helper from mst_Character: level, damage per second, price of the next purchase and its
/// personal buffs. The level is loaded and saved by CharacterManager.
/// </summary>
public class CharacterData
{
    public CharacterData(string[] row)
    {
        Id = int.Parse(row[0]);
        Type = int.Parse(row[1]);
        AtkBase = double.Parse(row[2], CultureInfo.InvariantCulture);
        CostBase = double.Parse(row[3], CultureInfo.InvariantCulture);

        WordName = WordManager.GetWord(3, Id, 0);
        BuffPersonal = BuffManager.Instance.GetBuffs(Id, 2);
        Effect401 = EffectManager.Instance.GetEffectData(401, 0);
        Effect403 = EffectManager.Instance.GetEffectData(403, 0);
    }

    public int Id { get; set; }
    public int Type { get; set; }
    public int Lv { get; set; }
    public Word WordName { get; set; }
    public bool HasUnlock { get { return Lv > 0; } }

    public double AtkFinal { get; set; }
    public double AtkUp { get; set; }
    public double CostFinal { get; set; }
    public int LevelUp { get; set; }

    // Personal buffs by ConditionLv.
    public List<BuffData> BuffPersonal { get; set; }
    public BuffData BuffPre { get; set; }
    public BuffData BuffNext { get; set; }
    // A locked personal buff at or below Lv: the next purchase buys it.
    public BuffData BuffUnlock { get; set; }
    public bool IsCostBuff { get { return BuffUnlock != null; } }

    private double AtkBase;
    private double CostBase;
    private EffectData Effect401;
    private EffectData Effect403;

    public void CalData()
    {
        CalAtk();
        CalCost();
    }

    /// <summary>
    /// Works out AtkFinal, AtkUp for the levels of the next purchase, and BuffPre/BuffNext. It
    /// leaves BuffUnlock as it is; CalCost moves that.
    /// </summary>
    public void CalAtk()
    {
        AtkFinal = CalAtkFinal(Lv);
        AtkUp = IsCostBuff ? 0 : CalAtkFinal(Lv + LevelUp) - AtkFinal;

        BuffPre = null;
        BuffNext = null;
        for (int i = 0; i < BuffPersonal.Count; i++)
        {
            if (BuffPersonal[i].IsUnlock)
            {
                BuffPre = BuffPersonal[i];
            }
            else
            {
                BuffNext = BuffPersonal[i];
                break;
            }
        }
    }

    /// <summary>
    /// Works out BuffUnlock and the next purchase: the buff (priced as the next ten levels), or
    /// LevelUp levels by Common.m_Buy, never past the next locked buff's level. Level 0 hires
    /// exactly one level.
    /// </summary>
    public void CalCost()
    {
        BuffUnlock = null;
        BuffData nextLocked = null;
        for (int i = 0; i < BuffPersonal.Count; i++)
        {
            if (!BuffPersonal[i].IsUnlock)
            {
                nextLocked = BuffPersonal[i];
                if (nextLocked.ConditionLv <= Lv)
                {
                    BuffUnlock = nextLocked;
                }
                break;
            }
        }

        if (IsCostBuff)
        {
            CostFinal = CalCostLv(Lv, 10);
            LevelUp = 0;
            AtkUp = 0;
            return;
        }

        int num;
        if (Lv == 0)
        {
            num = 1;
        }
        else
        {
            switch (Common.m_Buy)
            {
                case TYPE_BUY.Buy1:
                    num = 1;
                    break;
                case TYPE_BUY.Buy10:
                    num = 10;
                    break;
                case TYPE_BUY.Buy100:
                    num = 100;
                    break;
                default:
                    num = CalMaxLevel(ResourceManager.Instance.GetResource(1).ValueCurrent);
                    break;
            }
        }
        if (nextLocked != null && nextLocked.ConditionLv - Lv < num)
        {
            num = nextLocked.ConditionLv - Lv;
        }

        LevelUp = num;
        CostFinal = CalCostLv(Lv, num);
        AtkUp = CalAtkFinal(Lv + num) - AtkFinal;
    }

    /// <summary>
    /// AtkBase x level x the level buffs reached x effects 401 and 403, rounded up.
    /// </summary>
    private double CalAtkFinal(int level)
    {
        return Common.RoundUp(AtkBase * level * BuffManager.Instance.GetValueUp(this, 0, level) * Effect401.EffectValue * Effect403.EffectValue);
    }

    /// <summary>
    /// Price of num levels from level: CostBase*(1.062^(level+num) - 1.062^level)/0.062, rounded
    /// up. Example: CostBase 50, level 0, one level gives 51 (50.00000000000004 rounded up).
    /// </summary>
    private double CalCostLv(int level, int num)
    {
        return Common.RoundUp(CostBase * (Math.Pow(1.062, level + num) - Math.Pow(1.062, level)) / 0.062);
    }

    /// <summary>
    /// As many levels as gold buys, at least one.
    /// </summary>
    private int CalMaxLevel(double gold)
    {
        // Inverts the price: the highest level L with CostBase*(1.062^L - 1.062^Lv)/0.062 <= gold,
        // the log rounded down.
        double log = Math.Log(gold * 0.062 / CostBase + Math.Pow(1.062, Lv)) / Math.Log(1.062);
        int num = (int)Common.RoundDown(log) - Lv;
        if (num < 1)
        {
            num = 1;
        }
        return num;
    }
}
