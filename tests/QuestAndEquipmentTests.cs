/*
 * Plays stages, quests and equipment through the scene and checks the resulting data, labels and
 * saves. Stages move forward with Upstage plus forced kills from KillMob, and rewards are read
 * back from resource, effect and stat values. Several tests restart to show that worn items, item
 * effects, helper equipment levels, stats and achievement progress are kept.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Quests, hero equipment, helper equipment, stats and achievements.
/// </summary>
public class QuestAndEquipmentTests : SceneTest
{
    [Fact]
    public void QuestButtonAfterStageFiveAndAFinishedQuestPaysItsReward()
    {
        GameObject button = Scene.QuestButton.gameObject;
        Assert.False(button.activeSelf);
        // Five stages plus eleven kills bring the game to stage 6, where the quest button appears.
        Scene.Stage.Upstage(5);
        for (int i = 0; i < 11; i++)
        {
            KillMob();
        }
        Assert.Equal(6, Scene.Stage.m_Stage);
        Assert.True(button.activeSelf);

        QuestData quest = QuestManager.Instance.GetQuest()[0];
        // Text shown when progress equals the target, for example "10/10".
        string done = Carry.Convert(quest.ConditionFinal) + "/" + Carry.Convert(quest.ConditionFinal);
        Assert.False(button.GetComponent<QuestButton>().animation.activeSelf);
        Press("quest");
        Assert.NotEqual(done, Screen("Canvas/PopupQuest(Clone)/Quest1/lbValue"));
        Press("closequest");
        Assert.Null(Screen("Canvas/PopupQuest(Clone)/Quest1/lbValue"));
        // Filling the quest's condition turns on the button's attention animation.
        QuestManager.Instance.UpdateQuestValue((QUEST_TYPE)quest.ConditionType, quest.ConditionFinal);
        Assert.True(button.GetComponent<QuestButton>().animation.activeSelf);

        Press("quest");
        Assert.Equal(done, Screen("Canvas/PopupQuest(Clone)/Quest1/lbValue"));
        double reward = quest.EffectFinal;
        Host.Run(8);
        double gold = Gold;
        Press("claim1");
        // Gold is checked five seconds after the claim, and it has risen by exactly the quest
        // reward.
        Host.Run(5);
        Assert.Equal(gold + reward, Gold);
        QuestData next = QuestManager.Instance.GetQuest()[0];
        Assert.NotEqual(quest.Id, next.Id);
        // The claimed slot now holds a different quest with zero progress.
        Assert.Equal("0/" + Carry.Convert(next.ConditionFinal), Screen("Canvas/PopupQuest(Clone)/Quest1/lbValue"));
    }

    [Fact]
    public void HeroEquipmentDropsIsClaimedWornAndKept()
    {
        AddGold(1e6);
        Press("buy10");
        Press("lvup");
        Scene.Stage.Upstage(10);
        for (int i = 0; i < 11; i++)
        {
            KillMob();
        }
        Assert.Equal("1", Screen("Canvas/ButtonNewEquip/lbNewEquip"));
        Press("newequip");
        Assert.NotNull(Screen("Canvas/PopupGetNewItem(Clone)/lbName"));
        // A second item is queued while the first popup is open, so the counter still reads 1
        // after closing. Only the second close clears it.
        EquipHeroManager.Instance.GetNewEquip(11);
        Press("close");
        Assert.Null(Screen("Canvas/PopupGetNewItem(Clone)/lbName"));
        Assert.Equal("1", Screen("Canvas/ButtonNewEquip/lbNewEquip"));
        Press("newequip");
        Press("close");
        Assert.Null(Screen("Canvas/ButtonNewEquip/lbNewEquip"));

        EquipHeroData item = null;
        int type = 1;
        // Finds the lowest equipment type that has an owned item. The loop steps one past that
        // type, which is why the tab uses type − 1.
        for (; item == null; type++)
        {
            List<EquipHeroData> owned = EquipHeroManager.Instance.GetEquipByType(type);
            item = owned.Count > 0 ? owned[0] : null;
        }
        Press("tab" + (type - 1));
        Press("item1");
        Assert.Equal(WordManager.GetText(item.WordName), Screen("Canvas/DetailEquipHero(Clone)/lbName"));
        EffectData effect = EffectManager.Instance.GetEffectData(item.EffectType, 0);
        double before = effect.EffectValue;
        Press("wear");
        Assert.True(item.IsEquip);
        Assert.True(effect.EffectValue > before);
        double worn = effect.EffectValue;
        string tapDamage = Screen("Canvas/TapDmg/lbTapDmg");
        string[] look = { Hero.Instance.m_HeroSpine.GetWeapon(), Hero.Instance.m_HeroSpine.GetBody()[0], Hero.Instance.m_HeroSpine.GetHead()[0] };
        string[] defaults = { EquipImageManager.Instance.GetWeapon(-1), EquipImageManager.Instance.GetBody(-1)[0], EquipImageManager.Instance.GetHead(-1)[0] };
        // Appearance slots are listed as weapon, body, head, indexed by EquipType − 1. The worn
        // slot must differ from the default look.
        Assert.NotEqual(defaults[item.EquipType - 1], look[item.EquipType - 1]);
        Press("item1");
        // A worn item cannot be sold; the sell button reports that nothing was pressed.
        Assert.False(Scene.Press("sell"));

        Restart();
        EquipHeroData kept = EquipHeroManager.Instance.GetItemEquipped(item.EquipType);
        Assert.Equal(item.Id, kept.Id);
        Assert.Equal(worn, EffectManager.Instance.GetEffectData(item.EffectType, 0).EffectValue, 5);
        Assert.Equal(tapDamage, Screen("Canvas/TapDmg/lbTapDmg"));
    }

    [Fact]
    public void SellingAnItemPaysGoldAndRemovesItsOptions()
    {
        Press("getequip");
        Press("newequip");
        Press("close");
        EquipHeroData item = null;
        for (int type = 1; item == null; type++)
        {
            List<EquipHeroData> owned = EquipHeroManager.Instance.GetEquipByType(type);
            item = owned.Count > 0 ? owned[0] : null;
        }
        // A new item carries one option fewer than its rank.
        Assert.Equal(item.Rank - 1, EquipOptionManager.Instance.GetEquip(item.Id).Count);
        Press("tab" + item.EquipType);
        Press("item1");
        Press("sell");
        Host.Run(5);
        // Gold starts at zero, so after selling it equals rank × normal mob gold, rounded up.
        Assert.Equal(Common.RoundUp(item.Rank * Scene.Stage.GetMobGoldNormal), Gold);
        Assert.Empty(EquipHeroManager.Instance.GetEquipByType(item.EquipType));
        Assert.Empty(EquipOptionManager.Instance.GetEquip(item.Id));
        Assert.Empty(Object.FindObjectsOfType<ItemEquipHero>());
    }

    [Fact]
    public void HelperEquipmentGridDetailAndEffectKept()
    {
        // The helper equipment grid shows eight slots.
        Assert.Equal(8, Object.FindObjectsOfType<ItemEquipChar>().Length);
        Press("getequipchar");
        EquipCharData piece = null;
        foreach (EquipCharData data in EquipCharManager.Instance.GetDatas())
        {
            // Keeps the last piece in the list that has a level above zero.
            piece = data.Level > 0 ? data : piece;
        }
        // Getting one helper piece raises effect 401 to 1.05.
        Assert.Equal(1.05, EffectManager.Instance.GetEffectData(401, 0).EffectValue, 5);
        Press("close");
        AddGold(1e9);
        CharacterManager.Instance.GetCharacterData(piece.TargetId).Lv = 1;
        Press("piece" + piece.Id);
        Assert.Equal("Lv. 1", Screen("Canvas/EquipChar/EquipCharDetail/lbLevel"));

        Restart();
        Assert.Equal(1.05, EffectManager.Instance.GetEffectData(401, 0).EffectValue, 5);
        Assert.Contains(Program.Labels(), label => label.EndsWith("ItemEquipChar(Clone)/lbLv: 1"));
    }

    [Fact]
    public void StatsAndAchievementsCountPlayAndAreKept()
    {
        Tap(5);
        KillMob();
        Restart();
        // Five taps plus the single tap inside KillMob count as six.
        Assert.Equal(6, Stat(STATS_TYPE.Total_Taps));
        Assert.Equal(1, Stat(STATS_TYPE.Total_Mob_Killed));
        Dictionary<ACHI_TYPE, double> progress = new Dictionary<ACHI_TYPE, double>();
        foreach (MyAchivement achievement in AchivementManager.Instance.GetAll())
        {
            progress[achievement.Id] = achievement.CurrentValue;
        }
        Assert.Equal(6, progress[ACHI_TYPE.Tap_XXX_Time]);
        Assert.Equal(1, progress[ACHI_TYPE.Kill_XXX_Mobs]);
    }
}
