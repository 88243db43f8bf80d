/*
 * Calls the managers directly to check game rules. Quests are replaced in place and progress stops
 * at the target. A foreign type in the equipment save is refused when loading. Gold is clamped at
 * zero and at a cap. Stats keep their maximum or their sum. Failed word look-ups fall back to the
 * first word. Event delivery skips destroyed listeners and defers listeners added while an event
 * is being sent.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's rules: quest picks and caps, the equipment save binder, resource clamps,
/// stat kinds, word look-up misses and event delivery.
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void QuestsStayDistinctAndProgressStopsAtTheTarget()
    {
        QuestData[] quests = QuestManager.Instance.GetQuest();
        QuestData first = quests[0];
        // Overshooting by 5 stores progress equal to the target, not above it.
        QuestManager.Instance.UpdateQuestValue((QUEST_TYPE)first.ConditionType, first.ConditionFinal + 5);
        Assert.Equal(first.ConditionFinal, first.ValueCurrent);

        for (int i = 0; i < 20; i++)
        {
            QuestData old = quests[i % 3];
            QuestData next = QuestManager.Instance.FinishQuest(old);
            // FinishQuest puts the new quest into the same array slot, and the three active quests
            // never share an id.
            Assert.Same(next, quests[i % 3]);
            Assert.NotEqual(old.Id, next.Id);
            Assert.Equal(3, quests.Select(q => q.Id).Distinct().Count());
        }
    }

    [Fact]
    public void EquipmentSaveOfAForeignTypeIsRefused()
    {
        // The scene is unloaded first, then the equipment save is replaced by a serialized
        // List<string> before loading again.
        Host.UnloadScene();
#pragma warning disable SYSLIB0011
        using (FileStream file = File.Create(Application.persistentDataPath + "/EquipHeroData.gd"))
        {
            new BinaryFormatter().Serialize(file, new List<string> { "x" });
        }
#pragma warning restore SYSLIB0011
        GameScene.Load();
        Assert.Empty(EquipHeroManager.Instance.GetEquipByType(1));
        Assert.Contains(Host.Logs, l => l.Contains("Type not allowed in equip save"));
    }

    [Fact]
    public void ResourcesClampAtZeroAndAtTheCapAndOnlyGainsCount()
    {
        ResourceData gold = ResourceManager.Instance.GetResource(1);
        // Spending 50 of 30 gold leaves 0, while the total and the maximum keep the 30 gained.
        AddGold(30);
        AddGold(-50);
        Assert.Equal(0, gold.ValueCurrent);
        Assert.Equal(30, gold.ValueTotal);
        Assert.Equal(30, gold.ValueMax);

        // Two additions of 6e299 would reach 1.2e300; all three values stop at 1e300.
        AddGold(6e299);
        AddGold(6e299);
        Assert.Equal(1e300, gold.ValueCurrent);
        Assert.Equal(1e300, gold.ValueTotal);
        Assert.Equal(1e300, gold.ValueMax);
        // Changing resource 5 does not change gold.
        ResourceManager.Instance.UpdateResourceValue(5, 10);
        Assert.Equal(1e300, Gold);
    }

    [Fact]
    public void StatsKeepTheHighestStageAndSumTheTaps()
    {
        // The highest-stage stat keeps 7 after the lower stage 3.
        StatsManager.Instance.UpStage(7);
        StatsManager.Instance.UpStage(3);
        StatsManager.Instance.UpdateTap();
        StatsManager.Instance.UpdateTap();
        Assert.Equal(7, Stat(STATS_TYPE.Highest_Stage_Reached));
        Assert.Equal(2, Stat(STATS_TYPE.Total_Taps));
        Restart();
        Assert.Equal(7, Stat(STATS_TYPE.Highest_Stage_Reached));
        Assert.Equal(2, Stat(STATS_TYPE.Total_Taps));
    }

    [Fact]
    public void WordMissesGiveTheFirstWordAndLogAnError()
    {
        // Logs are cleared so that the exact list of the two error lines can be compared.
        Host.Logs.Clear();
        Word byId = WordManager.GetWordById(-7);
        Word byGroup = WordManager.GetWord(999, 1);
        Assert.Equal(1001, byId.Id);
        Assert.Equal(1001, byGroup.Id);
        Assert.Equal(new[] { "Error: Get word null -7", "Error: Get word Null 999  1 0" }, Host.Logs);
    }

    [Fact]
    public void EventsSkipDestroyedListenersAndReachListenersAddedOnTheWay()
    {
        Press("getequip");
        EquipHeroManager equip = EquipHeroManager.Instance;
        // One frame after the manager is destroyed, RESET_GAME no longer reaches it, so its
        // new-item count stays 1.
        Object.Destroy(equip.gameObject);
        Host.Frame();
        EventManager.Instance.PostNotification(EVENT_TYPE.RESET_GAME, null);
        Assert.Equal(1, equip.NumNewEquip);

        Chain chain = new GameObject("Chain").AddComponent<Chain>();
        // A listener added during a post only hears the next post, not the current one.
        EventManager.Instance.AddListener(EVENT_TYPE.VIDEOADS_COMPLETE, chain);
        EventManager.Instance.PostNotification(EVENT_TYPE.VIDEOADS_COMPLETE, null);
        Assert.Equal(1, chain.Calls);
        Assert.Equal(0, chain.Added.Calls);
        EventManager.Instance.PostNotification(EVENT_TYPE.VIDEOADS_COMPLETE, null);
        Assert.Equal(2, chain.Calls);
        Assert.Equal(1, chain.Added.Calls);
    }

    /// <summary>
    /// On its first call, adds another listener for the same event.
    /// </summary>
    class Chain : MonoBehaviour, IListener
    {
        public int Calls;
        public Chain Added;

        public void OnEvent(EVENT_TYPE type, Component sender, object param = null)
        {
            Calls++;
            // Only the first instance, named Chain, adds a listener, and only once, so the chain
            // stops after a single addition.
            if (Added == null && name == "Chain")
            {
                Added = new GameObject("Added").AddComponent<Chain>();
                EventManager.Instance.AddListener(type, Added);
            }
        }
    }
}
