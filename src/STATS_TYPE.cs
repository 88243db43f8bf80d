/// <summary>
/// Kinds of play statistics, numbered by hand from 1 to 14 so each keeps its integer value however
/// members are ordered.
/// </summary>
public enum STATS_TYPE
{
    Total_Gold_Earned = 1,
    Total_Taps = 2,
    Total_Critical_Hits = 3,
    Total_Mob_Killed = 4,
    Total_Mob_Boss_Killed = 5,
    Total_Mob_Rare_Killed = 6,
    Highest_Stage_Reached = 7,
    Total_Play_Time = 8,
    Max_All_Dmg_Multiplier = 9,
    Max_Gold_Multiplier = 10,
    Total_Relics_Earned = 11,
    Total_Prestiges = 12,
    Total_Artifact_Eqrned = 13,
    Total_Treasure_Eqrned = 14,
}
