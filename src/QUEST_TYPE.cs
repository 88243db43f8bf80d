/// <summary>
/// Matches the ConditionType column of mst_Quest.
/// </summary>
public enum QUEST_TYPE
{
    /// <summary>
    /// Numbers are set by hand from 1 to 13, so each member keeps its column value even if the list
    /// is reordered.
    /// </summary>
    Kill_xxxx_Mobs = 1,
    Tap_XXX_Times = 2,
    Collect_Gold = 3,
    Kill_xxxx_Mob_Boss = 4,
    Kill_xxxx_Mob_Rare = 5,
    Kill_xxxx_Mob_Normal = 6,
    Reach_Stage_XXX = 7,
    Use_Skill_XXX_Times = 8,
    Collect_XXX_EquipHero = 9,
    Sell_EquipHero_XXX_Times = 10,
    Prestige_XXX_TimE = 11,
    Upgrade_Artifacts_XXX_TImes = 12,
    Upgrade_Treasures_XXX_TImes = 13,
}
