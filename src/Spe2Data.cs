/*
 * Holds one eight-column row with a single effect that grows linearly with level; Level starts at
 * 0, and the name and effect text come from word categories 9 and 16.
 */
using UnityEngine;
using System.Globalization;

public class Spe2Data
{
    public Spe2Data(string[] item)
    {
        Id = int.Parse(item[0]);
        Rank = int.Parse(item[1]);
        EffectType = int.Parse(item[2]);
        EffectTarget = int.Parse(item[3]);
        EffectBase = float.Parse(item[4], CultureInfo.InvariantCulture);
        EffectUpNum = float.Parse(item[5], CultureInfo.InvariantCulture);
        Probability = int.Parse(item[6]);
        LimitLv = int.Parse(item[7]);

        Level = 0;

        WordName = WordManager.GetWord(9, Id, 0);
        WordEffect = WordManager.GetWord(16, EffectType, EffectTarget);

    }

    public int Id { get; set; }
    public int Rank { get; set; }
    public int EffectType { get; set; }
    public int EffectTarget { get; set; }
    public float EffectBase { get; set; }
    public float EffectUpNum { get; set; }
    public int Probability { get; set; }
    public int LimitLv { get; set; }

    public int Level { get; set; }
    public float EffectFinal { get; set; }

    public Word WordName { get; set; }
    public Word WordEffect { get; set; }

    public void CalEffect()
    {
        // Levels 0 and 1 both give EffectBase; level 4 with base 2 and step 0.5 gives 3.5.
        if (Level == 0)
        {
            EffectFinal = EffectBase;
        }
        else
        {
            EffectFinal = EffectBase + EffectUpNum * (Level - 1);
        }
    }

    public float CalNextLvel()
    {
        // Returns the effect for Level+1, the same value CalEffect gives once Level is raised by
        // one.
        return EffectBase + EffectUpNum * Level;
    }
}
