/*
 * Defines the achievement kinds and a per-kind progress record. Its constructor reads the kind id
 * from a CSV row's first column and looks up the display name in word category 18. Only Id and
 * WordName are set there; the counters and m_Data start at their defaults.
 */
using UnityEngine;

public enum ACHI_TYPE
{
    WaveNone = 0,
    Wave1 = 1,
    Wave2 = 2,
    Stage = 3,
    Sp = 4,
    Effect = 5,
    Gem = 6,
    Casino_Max = 7,
    Equip = 8,
    Tap_XXX_Time = 9,
    Get_XXX_Critical_Hits = 10,
    Collect_Gold = 11,
    Reach_Stage_XXX = 12,
    Play_XXX_Days = 13,
    Reach_XXX_Heroe_DPS = 14,
    Reach_XXX_Heroe_Level = 15,
    Reach_XXX_Characters_DPS = 16,
    Reach_XXX_Characters_Level = 17,
    Unlock_XXX_Characters = 18,
    Collect_XXX_EquipHero = 19,
    Sell_EquipHero_XXX_Times = 20,
    Collect_XXX_EquipChar = 21,
    Prestige_XXX_Time = 22,
    Own_XX_Artifacts = 23,
    Upgrade_Artifacts_XXX_TImes = 24,
    Reach_XXX_Artifacts_Level = 25,
    Own_XX_Treasures = 26,
    Upgrade_Treasures_XXX_TImes = 27,
    Reach_XXX_Treasures_Level = 28,
    Participate_in_10_Tournaments = 29,
    Use_XXX_Items = 30,
    Kill_XXX_Mobs = 31,
    Use_XXX_Skills = 32,
}

public class MyAchivement
{
    public ACHI_TYPE Id { get; set; }
    public double CurrentValue { get; set; }
    public int NumComplete { get; set; }
    public bool IsCanGetNew { get; set; }
    public Word WordName;
    public AchivementData[] m_Data;

    public MyAchivement(string[] item)
    {
        // The cast accepts any integer, including ones the enum does not name.
        Id = (ACHI_TYPE)int.Parse(item[0]);

        WordName = WordManager.GetWord(18, (int)Id, 0);
    }

}
