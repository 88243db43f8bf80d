/*
 * Keeps fourteen lifetime statistics and forwards gameplay events to the achievement and quest
 * managers. Each public method mirrors one event, such as a tap, a kill or a stage reached, to
 * AchivementManager and QuestManager, and some also pass it to UpdateStats. UpdateStats either
 * keeps the larger value or adds to a running total, depending on the stat type. Every change is
 * saved to PlayerPrefs at once. The single instance survives scene loads and loads saved values in
 * Awake.
 */
using UnityEngine;
using System;
using System.Globalization;

public class StatsManager : MonoBehaviour, IListener
{
    #region Singleton

    /// <summary>
    /// The setter discards any value, so the instance can only be set by Awake.
    /// </summary>
    public static StatsManager Instance
    {
        set
        {
        }
        get
        {
            return instance;
        }
    }
    private static StatsManager instance = null;

    private void Awake()
    {
        // A second copy removes only this component and leaves its GameObject in place, so the
        // first instance keeps all stats.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            InitData();
        }
        else
            DestroyImmediate(this);
    }
    #endregion

    EffectData effect201;
    EffectData effect301;

    EffectData effect112;
    EffectData effect142;

    string KeySave = "StatsValue";

    StatsData[] statusData;
    private void InitData()
    {
        // Entries are built for STATS_TYPE values 1 through 14, in that order, and each takes its
        // saved value if one exists, else 0.
        statusData = new StatsData[14];
        for (int a = 0; a < 14; a++)
        {
            STATS_TYPE type = (STATS_TYPE)(a + 1);
            statusData[a] = new StatsData(type, 0);
            LoadStatsValue(statusData[a]);
        }

    }

    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_EFFECT, this);
        // The effect entries are fetched once here; OnEvent reads their values later, so the
        // update event depends on Start having run.
        effect112 = EffectManager.Instance.GetEffectData(112, 0);
        effect142 = EffectManager.Instance.GetEffectData(142, 0);
        effect201 = EffectManager.Instance.GetEffectData(201, 0);
        effect301 = EffectManager.Instance.GetEffectData(301, 0);
    }


    void SaveStats(StatsData stats)
    {
        // Values are stored as invariant-culture strings, so doubles beyond int range fit and
        // parse the same under any device locale.
        PlayerPrefs.SetString(KeySave + (int)stats.Type, stats.Value.ToString(CultureInfo.InvariantCulture));
    }

    void LoadStatsValue(StatsData stats)
    {
        if (PlayerPrefs.HasKey(KeySave + (int)stats.Type))
        {
            stats.Value = double.Parse(PlayerPrefs.GetString(KeySave + (int)stats.Type), CultureInfo.InvariantCulture);
        }
    }
    StatsData GetStats(STATS_TYPE type)
    {
        for (int a = 0; a < statusData.Length; a++)
        {
            if (statusData[a].Type == type)
            {
                return statusData[a];
            }
        }
        // Returns null when no entry has the type.
        return null;
    }

    public StatsData[] GetAllStats()
    {
        return statusData;
    }

    void UpdateStats(STATS_TYPE type, double value)
    {
        StatsData _stats = GetStats(type);
        // Stage reached, play time, the two multipliers and treasures keep their highest value;
        // every other stat is summed.
        switch (type)
        {
            case STATS_TYPE.Highest_Stage_Reached:
                UpdateMax(_stats, value);
                break;
            case STATS_TYPE.Total_Play_Time:
                UpdateMax(_stats, value);
                break;
            case STATS_TYPE.Max_All_Dmg_Multiplier:
                UpdateMax(_stats, value);
                break;
            case STATS_TYPE.Max_Gold_Multiplier:
                UpdateMax(_stats, value);
                break;
            case STATS_TYPE.Total_Treasure_Eqrned:
                UpdateMax(_stats, value);
                break;
            default:
                UpdateTotal(_stats, value);
                break;
        }



    }

    void UpdateMax(StatsData stats, double value)
    {
        // Only a strictly larger value is stored and saved, e.g. stage 40 after a recorded 52
        // leaves 52.
        if (stats.Value < value)
        {
            stats.Value = value;
            SaveStats(stats);
        }
    }

    void UpdateTotal(StatsData stats, double value)
    {
        // Every call saves immediately, so each tap means one PlayerPrefs write.
        stats.Value += value;
        SaveStats(stats);
    }

    void UpdateKillMob(MobData mob)
    {
        // Every kill counts once in the total. A boss counts in the boss tally and not the rare
        // one, even if both flags are set.
        UpdateStats(STATS_TYPE.Total_Mob_Killed, 1);
        if (mob.IsBoss)
        {
            UpdateStats(STATS_TYPE.Total_Mob_Boss_Killed, 1);
        }
        else if (mob.IsRare)
        {
            UpdateStats(STATS_TYPE.Total_Mob_Rare_Killed, 1);
        }

    }
    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object param = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.UPDATE_EFFECT:
                // Products are recorded as new maxima, e.g. 2 × 1.5 gives a damage multiplier of
                // 3.
                UpdateStats(STATS_TYPE.Max_All_Dmg_Multiplier, effect201.EffectValue * effect301.EffectValue);
                UpdateStats(STATS_TYPE.Max_Gold_Multiplier, effect112.EffectValue * effect142.EffectValue);
                break;
        }
    }


    public void UpdateTap()
    {
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Tap_XXX_Time, 1, false);
        QuestManager.Instance.UpdateQuestValue(QUEST_TYPE.Tap_XXX_Times, 1);
        UpdateStats(STATS_TYPE.Total_Taps, 1);
    }
    public void GetCriticalHit()
    {
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Get_XXX_Critical_Hits, 1, false);
        UpdateStats(STATS_TYPE.Total_Critical_Hits, 1);
    }
    public void CollectGold(double value)
    {
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Collect_Gold, value, false);
        QuestManager.Instance.UpdateQuestValue(QUEST_TYPE.Collect_Gold, value);
        UpdateStats(STATS_TYPE.Total_Gold_Earned, value);
    }

    public void CollectRelic(double value)
    {
        UpdateStats(STATS_TYPE.Total_Relics_Earned, value);
    }
    public void UpStage(double stage)
    {
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Reach_Stage_XXX, stage, true);
        // The quest advances by one per call while the stat records the stage number itself.
        QuestManager.Instance.UpdateQuestValue(QUEST_TYPE.Reach_Stage_XXX, 1);
        UpdateStats(STATS_TYPE.Highest_Stage_Reached, stage);
    }

    public void PlayDay(int value)
    {
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Play_XXX_Days, value, true);
        // Play time is tracked as a maximum, so the value replaces the stat when larger rather
        // than being added.
        UpdateStats(STATS_TYPE.Total_Play_Time, value);
    }

    public void KillMob(MobData mob)
    {
        AchivementManager.Instance.KillMob(mob);
        QuestManager.Instance.KillMob(mob);
        UpdateKillMob(mob);
    }



    public void UpdateHeroData(HeroData heroData)
    {
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Reach_XXX_Heroe_DPS, heroData.AtkFinal, true);
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Reach_XXX_Heroe_Level, heroData.Lv, true);
    }

    public void UpdateCharater()
    {
        // DPS, level and count totals are read from CharacterManager at call time.
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Reach_XXX_Characters_DPS, CharacterManager.Instance.DpsTotal, true);
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Reach_XXX_Characters_Level, CharacterManager.Instance.LevelTotal, true);
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Unlock_XXX_Characters, CharacterManager.Instance.NumTotal, true);
    }

    public void UseSkill(SkillData skill)
    {
        // Each skill use advances the quest by one; AchivementManager receives the skill itself.
        QuestManager.Instance.UpdateQuestValue(QUEST_TYPE.Use_Skill_XXX_Times, 1);
        AchivementManager.Instance.UseSkill(skill);
    }

    public void CollectEquipHero(int value)
    {
        QuestManager.Instance.UpdateQuestValue(QUEST_TYPE.Collect_XXX_EquipHero, value);
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Collect_XXX_EquipHero, value, false);
    }

    public void SellEquipHero()
    {
        QuestManager.Instance.UpdateQuestValue(QUEST_TYPE.Sell_EquipHero_XXX_Times, 1);
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Sell_EquipHero_XXX_Times, 1, false);
    }

    public void CollectEquipChar(int value)
    {
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Collect_XXX_EquipChar, value, true);
    }

    public void UsePrestige()
    {
        QuestManager.Instance.UpdateQuestValue(QUEST_TYPE.Prestige_XXX_TimE, 1);
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Prestige_XXX_Time, 1, false);
        UpdateStats(STATS_TYPE.Total_Prestiges, 1);
    }

    public void OwnArtifact(int value)
    {
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Own_XX_Artifacts, value, false);
        // Artifacts, unlike treasures, add to a running total.
        UpdateStats(STATS_TYPE.Total_Artifact_Eqrned, value);
    }

    public void UpgradeArtifact()
    {
        QuestManager.Instance.UpdateQuestValue(QUEST_TYPE.Upgrade_Artifacts_XXX_TImes, 1);
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Upgrade_Artifacts_XXX_TImes, 1, false);
    }

    public void ReachArtifaceLevel(int totalLevel)
    {
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Reach_XXX_Artifacts_Level, totalLevel, true);
    }

    public void OwnSpe2(int value)
    {
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Own_XX_Treasures, value, true);
        // Treasures are kept as a maximum, so the value passed replaces the stat only when it
        // exceeds it.
        UpdateStats(STATS_TYPE.Total_Treasure_Eqrned, value);
    }

    public void UpgradeTreasures()
    {
        QuestManager.Instance.UpdateQuestValue(QUEST_TYPE.Upgrade_Treasures_XXX_TImes, 1);
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Upgrade_Treasures_XXX_TImes, 1, false);
    }

    public void ReachTreasureLevel(int totalLevel)
    {
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Reach_XXX_Treasures_Level, totalLevel, true);
    }

    public void JoinArena(int value)
    {
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Participate_in_10_Tournaments, value, false);
    }

    public void UseItem(int value)
    {
        AchivementManager.Instance.UpdateAchive(ACHI_TYPE.Use_XXX_Items, value, false);
    }
}
