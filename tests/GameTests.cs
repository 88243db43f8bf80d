/*
 * Drives the debug panel, the game reset, the artifact, treasure, box and login-bonus data, the
 * developer scenes and the hero's and mob's animations through the SceneTest helpers. Each test
 * checks labels, resources, saved preferences and the objects found in the scene. Some tests write
 * preferences and then restart, so the loaded data reflects them. One test switches the current
 * culture while building data rows, to show that their numbers parse the same regardless. Timing
 * checks step Host.Run to moments just before and after an animation or effect ends.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// Debug panel, game reset, artifacts and treasures, developer scenes, look and effects.
/// </summary>
public class GameTests : SceneTest
{
    [Fact]
    public void DebugPanelGrantsResourcesEquipmentAndStages()
    {
        Press("debug");
        Assert.Equal("Debug", Screen("Canvas/Debug/DebugPanel/lbDebug"));
        // A second press of debug hides the panel again.
        Press("debug");
        Assert.Null(Screen("Canvas/Debug/DebugPanel/lbDebug"));

        Press("addgold100");
        Press("addrelic");
        Press("addgem");
        Host.Run(8);
        Assert.Equal(100, Gold);
        Assert.Equal(1e38, ResourceManager.Instance.GetResource(98).ValueCurrent);
        Assert.Equal(100, ResourceManager.Instance.GetResource(99).ValueCurrent);
        Press("addgold");
        Host.Run(8);
        Assert.Equal(1e300, Gold);

        Press("getequip");
        Assert.Equal(1, EquipHeroManager.Instance.NumNewEquip);
        Press("allequip");
        // One getequip press gives one new item, and allequip raises the count of new items to 10.
        Assert.Equal(10, EquipHeroManager.Instance.NumNewEquip);

        double dps = EffectManager.Instance.GetEffectData(401, 0).EffectValue;
        Press("getequipchar");
        EquipCharData piece = Assert.Single(EquipCharManager.Instance.GetDatas(), d => d.Level > 0);
        Assert.Equal(1, piece.Level);
        // The new piece raises effect 401 by exactly its EffectBase (checked to 5 decimals), and
        // one PopupGetNewItem is shown for it.
        Assert.Equal(dps + piece.EffectBase, EffectManager.Instance.GetEffectData(401, 0).EffectValue, 5);
        Assert.Single(Object.FindObjectsOfType<PopupGetNewItem>());

        Press("stagejump");
        Assert.Equal(4998, StageManager.Instance.m_Stage);
    }

    [Fact]
    public void DebugResetDeletesTheSaveAndQuits()
    {
        AddGold(50);
        Press("getequip");
        Press("reset");
        // A reset asks the host to quit and deletes the saved ResCurrent1 key, so gold and new
        // equipment are back to 0 after a restart.
        Assert.True(Host.QuitRequested);
        Assert.False(PlayerPrefs.HasKey("ResCurrent1"));
        Restart();
        Assert.Equal(0, Gold);
        Assert.Equal(0, EquipHeroManager.Instance.NumNewEquip);
    }

    [Fact]
    public void ResetEventsStartTheGameOver()
    {
        AddGold(1e6);
        Press("buy10");
        Press("lvup");
        Press("skill1");
        Press("mana");
        Press("ok");
        Press("getequip");
        Press("newequip");
        KillMob();
        Assert.NotEmpty(Object.FindObjectsOfType<CoinDrop>());
        Assert.True(PlayerPrefs.GetFloat("Video1") > 0);
        // Every quest is given a progress of 1, so the reset has values to clear.
        foreach (QuestData quest in QuestManager.Instance.GetQuest())
        {
            QuestManager.Instance.UpdateQuestValue((QUEST_TYPE)quest.ConditionType, 1);
        }

        // Both notifications are posted in this order. Afterwards skills, quests, hero equipment,
        // coins and the Video1 preference are back to zero, and half a second later stage 1, wave
        // 1 shows.
        EventManager.Instance.PostNotification(EVENT_TYPE.RESET_GAME, null);
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_RESET_UI, null);

        Assert.Equal(0, SkillManager.Instance.GetSkillData(1).Level);
        QuestData[] quests = QuestManager.Instance.GetQuest();
        Assert.Equal(3, quests.Select(q => q.Id).Distinct().Count());
        Assert.All(quests, q => Assert.Equal(0, q.ValueCurrent));
        for (int type = 1; type <= 3; type++)
        {
            Assert.Empty(EquipHeroManager.Instance.GetEquipByType(type));
        }
        Assert.Empty(Object.FindObjectsOfType<CoinDrop>());
        Assert.Equal(0, PlayerPrefs.GetFloat("Video1"));
        Host.Run(0.5f);
        Assert.Equal("1", Screen("Canvas/lbStage"));
        Assert.Equal("Wave 1/10", Screen("Canvas/lbWave"));
    }

    [Fact]
    public void ArtifactsTreasuresBonusAndBoxesWorkOutTheirValues()
    {
        // The saved levels are read on restart, so artifacts[2] comes back at level 3.
        PlayerPrefs.SetInt("Spe1Lv3", 3);
        PlayerPrefs.SetInt("Spe1Lv1", 2);
        Restart();
        Spe1Data[] artifacts = Spe1Manager.Instance.GetAllSpe1Data();
        Spe1Data spe = artifacts[2];
        Assert.Equal(3, spe.Level);
        Assert.Equal(0.25, spe.Effect1Final, 5);
        Assert.Equal(0.02, spe.Effect2Final, 5);
        Assert.Equal(System.Math.Ceiling(2 * System.Math.Pow(4, 1.7f)), spe.CostFinal);

        EffectManager.Instance.UpdateEffect(601, 0, 1);
        Assert.Equal(0.6, spe.NextEffect1(), 5);
        Assert.Equal(0.025, spe.NextEffect2(), 5);
        spe.CalCostSalvage();
        // RelicGet is expected to be the sum of 2, Ceiling(2 × 2^1.7) = 7 and Ceiling(2 × 3^1.7) =
        // 13, which is 22. The next cost asserted above is Ceiling(2 × 4^1.7) = 22.
        double paid = 2 + System.Math.Ceiling(2 * System.Math.Pow(2, 1.7f)) + System.Math.Ceiling(2 * System.Math.Pow(3, 1.7f));
        Assert.Equal(paid, spe.RelicGet);
        Assert.Equal(40, spe.CostSalvage);
        spe.Level = 20;
        Assert.Equal(-1, spe.NextEffect1());
        Assert.Equal(-1, spe.NextEffect2());
        artifacts[0].Level = 20;
        // At level 20 the first artifact's next effect is (0.1 + 0.05 × 21) × 2 = 2.3, while
        // artifacts[2] at level 20 gives -1.
        Assert.Equal((0.1 + 0.05 * 21) * 2, artifacts[0].NextEffect1(), 5);

        CultureInfo culture = CultureInfo.CurrentCulture;
        // Under de-DE the comma is the decimal mark, yet box.CostBase still reads "1.5" as 1.5, so
        // these rows don't parse with the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Spe2Data treasure = new Spe2Data(new[] { "1", "1", "301", "0", "0.5", "0.1", "10", "5" });
        TreasureBoxData box = new TreasureBoxData(new[] { "1", "1", "2", "3", "1.5" });
        CultureInfo.CurrentCulture = culture;
        Assert.Equal(1.5f, box.CostBase);
        treasure.CalEffect();
        Assert.Equal(0.5, treasure.EffectFinal, 5);
        treasure.Level = 3;
        treasure.CalEffect();
        // From the row's 0.5 and 0.1, level 3 gives 0.5 + 2 × 0.1 = 0.7, and the next level gives
        // 0.8.
        Assert.Equal(0.7, treasure.EffectFinal, 5);
        Assert.Equal(0.8, treasure.CalNextLvel(), 5);

        LoginBonusData gold = new LoginBonusData(new[] { "1", "1", "1", "2" });
        LoginBonusData gems = new LoginBonusData(new[] { "2", "1", "99", "5" });
        gold.CalEffect();
        gems.CalEffect();
        // The gold bonus of 2 is worth twice the gold of a normal mob, while the gem bonus stays a
        // flat 5.
        Assert.Equal(2 * StageManager.Instance.GetMobGoldNormal, gold.EffectValueFinal);
        Assert.Equal(5, gems.EffectValueFinal);
    }

    [Fact]
    public void DeveloperScenesLogFireAndSpawn()
    {
        Host.UnloadScene();
        // Logs from the unloaded scene are cleared, so only those of the Test scene are compared.
        Host.Logs.Clear();
        Host.LoadScene(DevScenes.Test);
        Host.Frame();
        Assert.Equal(new[] { "2", "5", "8", "11", "14", "Error: 40" }, Host.Logs);

        Host.UnloadScene();
        Host.LoadScene(DevScenes.Bullet);
        Host.Frame();
        TestBullet bullet = Object.FindObjectOfType<TestBullet>();
        Host.Key(KeyCode.D);
        Host.Frame();
        // The D key moves to projectile 1, and the click then fires a single Arrow clone.
        Assert.Equal(1, bullet.currentProjectile);
        Host.Click(new Vector2(3, 4));
        Host.Frame();
        ProjectileScript shot = Assert.Single(Object.FindObjectsOfType<ProjectileScript>());
        Assert.Equal("Arrow(Clone)", shot.name);

        Host.UnloadScene();
        Host.LoadScene(DevScenes.Benchmark);
        Host.Frame();
        Assert.Equal(12, Object.FindObjectsOfType<TMPro.TextMeshPro>().Length);
    }

    [Fact]
    public void HeroAttacksCastsAndWearsItsLook()
    {
        SkeletonAnimation hero = Hero.Instance.m_HeroSpine.GetComponent<SkeletonAnimation>();
        List<string> played = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            Tap(1);
            played.Add(hero.state.ToString());
        }
        // Successive taps alternate Attack1 and Attack2. Half a second later the hero is back to
        // Wait at normal speed.
        Assert.Equal(new[] { "Attack1", "Attack2", "Attack1" }, played);
        Host.Run(0.5f);
        Assert.Equal("Wait", hero.state.ToString());
        Assert.Equal(1, hero.timeScale);

        AddGold(1e6);
        Press("buy10");
        Press("lvup");
        Press("skill1");
        Press("cast1");
        Assert.Equal("Skill_Big_Sword", hero.state.ToString());
        Tap(1);
        // A tap during the cast doesn't replace the skill animation. The Skill1 effect appears
        // only after half a second.
        Assert.Equal("Skill_Big_Sword", hero.state.ToString());
        Assert.DoesNotContain(Object.FindObjectsOfType<EffectTimeLife>(), e => e.name == "Skill1(Clone)");
        Host.Run(0.5f);
        GameObject effect = Assert.Single(Object.FindObjectsOfType<EffectTimeLife>(), e => e.name == "Skill1(Clone)").gameObject;
        Host.Run(0.5f);
        Assert.Equal("Wait", hero.state.ToString());
        Host.Run(1);
        // UnityEngine.Object's == is true for a destroyed object, so this checks that the effect
        // was destroyed; Assert.Null would still see a live reference.
        Assert.True(effect == null);

        Dictionary<string, string> look = hero.skeleton.Attachments;
        Assert.Equal("weapon_0", look["52_weapon"]);
        Assert.False(look.ContainsKey("15_back_HAT"));
        Press("allequip");
        Press("newequip");
        foreach (EquipHeroData item in EquipHeroManager.Instance.GetEquipByType(3).Concat(EquipHeroManager.Instance.GetEquipByType(1)))
        {
            if (item.IdCsv == 8 || item.IdCsv == 2)
            {
                EquipHeroManager.Instance.SetEquip(item);
            }
        }
        // Equipping the items with IdCsv 2 and 8 from types 3 and 1 changes the weapon attachment
        // and adds both hat attachments.
        Assert.Equal("weapon_2", look["52_weapon"]);
        Assert.Equal("fronthat_8", look["14_front_HAT"]);
        Assert.Equal("backhat_8", look["15_back_HAT"]);
    }

    [Fact]
    public void MobHurtsAndEffectsAndBuffIconsEnd()
    {
        SkeletonAnimation mob = Object.FindObjectOfType<Mob>().GetComponent<SkeletonAnimation>();
        Tap(1);
        Assert.Equal("5_HURT", mob.state.ToString());
        GameObject tapEffect = Assert.Single(Object.FindObjectsOfType<EffectTimeLife>(), e => e.name == "TapEffect(Clone)").gameObject;
        Host.Run(0.3f);
        Assert.Equal("5_IDLE", mob.state.ToString());
        Assert.False(tapEffect == null);
        // After 0.3 seconds the tap effect is deactivated but not destroyed: it still compares
        // unequal to null, and activeSelf is false.
        Assert.False(tapEffect.activeSelf);

        AddGold(1e6);
        Press("helper1");
        Press("buy10");
        Press("helper1");
        CharacterData helper = CharacterManager.Instance.GetCharacterData(1);
        Assert.Equal("10", Screen("Canvas/Helper1/Buffs/ItemBuff(Clone)/Shadow/lbLvUnlock"));
        ItemBuff locked = Scene.Helpers[0].m_ParentBuff.GetChild(0).GetComponent<ItemBuff>();
        Press("helper1");
        Assert.False(locked.shadowObj.activeSelf);
        Assert.Equal(helper.BuffPersonal[1].ConditionLv.ToString(), Screen("Canvas/Helper1/Buffs/ItemBuff(Clone)/Shadow/lbLvUnlock"));
        Assert.NotNull(Screen("Canvas/Helper1/UnlockBuff/lbUnlockBuff"));
        Host.Run(2.9f);
        Assert.NotNull(Screen("Canvas/Helper1/UnlockBuff/lbUnlockBuff"));
        Host.Run(0.2f);
        // The unlock notice is still shown at 2.9 seconds and gone by 3.1 seconds.
        Assert.Null(Screen("Canvas/Helper1/UnlockBuff/lbUnlockBuff"));
    }
}
