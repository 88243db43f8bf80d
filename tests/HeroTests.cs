/*
 * Drives the game through button presses and reads the shown labels back, checking hero level-up
 * and its buy modes, helper hiring and buff purchase, the five skills and the mana refill. Most
 * tests end with Restart to show the changed state is loaded again from the save. Price gives
 * expected level-up costs so those assertions are computed rather than written as fixed numbers.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Hero level-up, helpers, skills and the mana refill.
/// </summary>
public class HeroTests : SceneTest
{
    [Fact]
    public void HeroLevelUpCostsGoldAndBuysByTheChosenMode()
    {
        // With no gold added yet the level-up button starts disabled; after 1000 gold one level
        // costs Price(1, 1) = 6, leaving 994.
        Assert.False(Scene.HeroItem.BtLvUp.m_IsEnable);
        AddGold(1000);
        Press("lvup");
        Assert.Equal("2", Screen("Canvas/HeroPanel/lbLv"));
        Assert.Equal("2", Screen("Canvas/HeroPanel/lbDmg"));
        Assert.Equal(994, Gold);

        Press("buy10");
        HeroData hero = Hero.Instance.GetHeroData();
        Assert.Equal("x10", Screen("Canvas/HeroPanel/BtLvUp/lbLvUp"));
        // In Buy10 mode the cost is the sum of ten levels starting from level 2.
        Assert.Equal(Price(2, 10), hero.CostFinal);
        Assert.Equal("+20 DMG", Screen("Canvas/HeroPanel/BtLvUp/lbAtkUp"));
        Press("lvup");
        Assert.Equal("12", Screen("Canvas/HeroPanel/lbLv"));
        Assert.Equal("24", Screen("Canvas/HeroPanel/lbDmg"));
        // Going from 2 to 12 passes a level buff, shown as a doubled DPS badge.
        Assert.Equal("X2 DPS", Screen("Canvas/HeroPanel/imgFrame/UpBuff(Clone)/lbUpBuff"));
        // What effect 301 gains after a level buff is reached is doubled too: 12 x 1.5 x 2.
        EffectManager.Instance.UpdateEffect(301, 0, 0.5f);
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EFFECT, null);
        Assert.Equal("36", Screen("Canvas/HeroPanel/lbDmg"));

        Press("buymax");
        // BuyMax sets the cost to what the remaining gold can pay, so this press always succeeds.
        Assert.True(hero.CostFinal <= Gold);
        Press("lvup");
        // Afterwards the next level costs more than the gold left, so the button turns off and a
        // further press leaves the level unchanged.
        Assert.True(hero.CostFinal > Gold);
        Assert.False(Scene.HeroItem.BtLvUp.m_IsEnable);
        int level = hero.Lv;
        Press("lvup");
        Assert.Equal(level, hero.Lv);
        Restart();
        Assert.Equal(level.ToString(), Screen("Canvas/HeroPanel/lbLv"));
    }

    [Fact]
    public void BuyModesAndTheMaxLevelInversion()
    {
        HeroData hero = Hero.Instance.GetHeroData();
        hero.Lv = 20;
        Common.m_Buy = TYPE_BUY.Buy100;
        hero.CalCost();
        // Buy100 sets LevelUp to exactly 100 levels.
        Assert.Equal(100, hero.LevelUp);
        Assert.Equal(Price(20, 100), hero.CostFinal);

        Common.m_Buy = TYPE_BUY.BuyMax;
        AddGold(5000);
        hero.CalCost();
        // With exactly 5000 gold, BuyMax picks the largest count whose summed price still fits;
        // one more level would not fit.
        Assert.True(Price(20, hero.LevelUp) <= 5000);
        Assert.True(Price(20, hero.LevelUp + 1) > 5000);
        Assert.Equal(Price(20, hero.LevelUp), hero.CostFinal);

        // Once gold is back to zero, BuyMax still offers one level rather than zero.
        ResourceManager.Instance.UpdateResourceValue(1, -5000);
        hero.CalCost();
        Assert.Equal(1, hero.LevelUp);
    }

    static double Price(int level, int levels)
    {
        // Sum of 5 × 1.062^k for k from level to level + levels − 1, as a geometric series,
        // rounded up. Example: Price(1, 1) = ceil(5 × 1.062) = ceil(5.31) = 6.
        return System.Math.Ceiling(5 * (System.Math.Pow(1.062f, level + levels) - System.Math.Pow(1.062f, level)) / 0.062f);
    }

    [Fact]
    public void HelperIsHiredLevelledAndBuysItsBuff()
    {
        AddGold(1e6);
        Press("helper1");
        Assert.Equal("1", Screen("Canvas/Helper1/lbLv"));
        Assert.Equal("4", Screen("Canvas/TotalDps/lbDps"));
        Assert.Equal(1e6 - 51, Gold);
        Host.Run(1.05f);
        Assert.Equal("21", Screen("Canvas/HpGauge/lbHp"));

        Press("buy10");
        // From level 1 the Buy10 label shows x9, and the press ends at level 10, where the
        // helper's first buff is for sale.
        Assert.Equal(" x9", Screen("Canvas/Helper1/BtLvUp/lbLvUp"));
        Press("helper1");
        CharacterData helper = CharacterManager.Instance.GetCharacterData(1);
        Assert.Equal(10, helper.Lv);
        Assert.True(helper.IsCostBuff);
        double price = helper.CostFinal;
        double gold = Gold;
        // At that point a press buys the buff instead of a level: effect 401 becomes 1.1 and gold
        // drops by exactly the cost shown.
        Press("helper1");
        Assert.True(helper.BuffPersonal[0].IsUnlock);
        Assert.Equal(1.1, EffectManager.Instance.GetEffectData(401, 0).EffectValue, 5);
        Assert.Equal(gold - price, Gold);
        Assert.NotNull(Screen("Canvas/Helper1/UnlockBuff/lbUnlockBuff"));
        Assert.Equal(" x10", Screen("Canvas/Helper1/BtLvUp/lbLvUp"));

        Press("helperdetail1");
        Assert.Equal(WordManager.GetText(helper.WordName), Screen("Canvas/Popup(Clone)/lbTitle"));
        Restart();
        Assert.Equal("10", Screen("Canvas/Helper1/lbLv"));
        Assert.Equal(1.1, EffectManager.Instance.GetEffectData(401, 0).EffectValue, 5);
    }

    [Fact]
    public void SkillsUnlockWithTheHeroLevelAndStartAndEndTheirEffects()
    {
        AddGold(1e12);
        Press("skill1");
        // At hero level 1 skill 1 cannot be learned, so its level stays 0.
        Assert.Equal(0, SkillManager.Instance.GetSkillData(1).Level);
        Press("buy100");
        // Buying 100 levels takes the hero to level 101, which lets all five skills be learned.
        Press("lvup");
        for (int i = 1; i <= 5; i++)
        {
            Press("skill" + i);
            Assert.Equal("1", Screen("Canvas/Skill" + i + "/lbLv"));
        }
        double gold = Gold;
        SkillData strike = SkillManager.Instance.GetSkillData(1);
        Press("skill1");
        Assert.Equal(2, strike.Level);
        Assert.True(Gold < gold);

        Press("cast1");
        Assert.Equal("0", Screen("Canvas/HpGauge/lbHp"));

        string tap = Screen("Canvas/TapDmg/lbTapDmg");
        Press("cast4");
        Assert.NotEqual(tap, Screen("Canvas/TapDmg/lbTapDmg"));
        // This second hundred levels takes the hero to 201.
        Press("lvup");
        Press("stop4");
        // Five x2 level buffs at level 201, and nothing of skill 4 left.
        Assert.Equal(32, EffectManager.Instance.GetEffectData(301, 0).EffectValue, 5);

        float crit = Hero.Instance.GetHeroData().CritRateFinal;
        Press("cast2");
        Assert.True(Hero.Instance.GetHeroData().CritRateFinal > crit);
        Press("stop2");
        // Stopping skill 2 returns the crit rate to its value before the cast, within four decimal
        // places.
        Assert.Equal(crit, Hero.Instance.GetHeroData().CritRateFinal, 4);

        Press("cast3");
        Assert.True(Hero.Instance.m_Aura.activeSelf);
        Assert.Equal(1.5, EffectManager.Instance.GetEffectData(403, 0).EffectValue, 5);
        Press("stop3");
        Assert.False(Hero.Instance.m_Aura.activeSelf);

        // The mob kill count is sampled after skill 5 stops and its last effects settle, then must
        // stay flat for the next 1.5 seconds.
        Host.Run(2);
        double killed = Stat(STATS_TYPE.Total_Mob_Killed);
        Press("cast5");
        Host.Run(1.5f);
        Assert.True(Stat(STATS_TYPE.Total_Mob_Killed) > killed);
        Press("stop5");
        Host.Run(1.5f);
        killed = Stat(STATS_TYPE.Total_Mob_Killed);
        Host.Run(1.5f);
        Assert.Equal(killed, Stat(STATS_TYPE.Total_Mob_Killed));
        Restart();
        Assert.Equal(2, SkillManager.Instance.GetSkillData(1).Level);
    }

    [Fact]
    public void ManaRefillByVideoThenCooldownThatSurvivesARestart()
    {
        Press("mana");
        // Asking for mana while it is already full only shows a notice.
        Assert.Equal("Mana is full", Screen("Canvas/TopNotifi/lbNotifi"));

        AddGold(1e6);
        Press("buy10");
        Press("lvup");
        Press("skill1");
        // Learning skill 1 uses mana, so a refill is now allowed.
        Assert.False(ManaManager.Instance.IsFull);
        Press("mana");
        Press("ok");
        Assert.True(ManaManager.Instance.IsFull);
        Host.Run(2);
        // After the refill a five-minute cooldown counts down; two seconds later it reads 4:58.
        Assert.Equal("00:04:58", Screen("Canvas/RecoveryMana/BtWatch/lbTime"));
        Press("mana");
        // During the cooldown the mana button opens no popup.
        Assert.Empty(Object.FindObjectsOfType<Popup>());

        Restart();
        // The cooldown continues across the restart instead of starting over.
        Assert.StartsWith("00:04:5", Screen("Canvas/RecoveryMana/BtWatch/lbTime"));
    }
}
