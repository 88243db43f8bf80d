/*
 * Plays the battle through the SceneTest helpers and checks the results on the screen labels, the
 * player stats and the objects found in the scene. The first test pins down the starting screen:
 * stage 1, wave 1 of 10, no gold, tap damage 1, no DPS and a single mob. Time moves only through
 * Host.Frame and Host.Run, so coin flights and the boss timer are checked at chosen moments on
 * either side of their deadlines. Several tests call Restart midway to check what the save keeps.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Start, tapping, loot and stages.
/// </summary>
public class BattleTests : SceneTest
{
    [Fact]
    public void StartShowsStageOneAndASecondStartContinues()
    {
        Assert.Equal("1", Screen("Canvas/lbStage"));
        Assert.Equal("Wave 1/10", Screen("Canvas/lbWave"));
        Assert.Equal("0", Screen("Canvas/Gold/lbGold"));
        Assert.Equal("1", Screen("Canvas/TapDmg/lbTapDmg"));
        Assert.Equal("0", Screen("Canvas/TotalDps/lbDps"));
        Assert.Single(Object.FindObjectsOfType<Mob>());

        KillMob();
        // After one kill and a restart the label shows wave 2, so the wave reached survives a
        // restart.
        Restart();
        Assert.Equal("Wave 2/10", Screen("Canvas/lbWave"));
    }

    [Fact]
    public void TapTakesTheHeroDamageAndCountsTheTap()
    {
        Tap(3);
        Host.Touch(GameScene.MobPosition);
        Host.Frame();
        Host.Touch(GameScene.MobPosition);
        Host.Frame();

        Assert.Equal("21", Screen("Canvas/HpGauge/lbHp"));
        Assert.Equal(4, Stat(STATS_TYPE.Total_Taps));
        // A floating text cloned from TextDmg shows the tap damage of 1.
        Assert.Contains(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.name == "TextDmg(Clone)" && t.text == "1");
    }

    [Fact]
    public void CriticalHitMultipliesTheDamageAndIsCounted()
    {
        // Effect 303 is set to 100 and UPDATE_EFFECT is posted so the change is picked up; the
        // single tap that follows is then counted as a critical hit.
        EffectManager.Instance.UpdateEffect(303, 0, 100);
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EFFECT, null);
        Tap(1);
        Assert.Equal("23", Screen("Canvas/HpGauge/lbHp"));
        Assert.Equal(1, Stat(STATS_TYPE.Total_Critical_Hits));
    }

    [Fact]
    public void KilledMobDropsItsGoldWhichATapSendsToTheCounter()
    {
        double gold = Scene.Stage.GetMobGoldNormal;
        KillMob();
        string coin = Program.Labels().Find(label => label.StartsWith("Coin(Clone): "));
        // The prefix "Coin(Clone): " is 13 characters long, so Substring(13) leaves the
        // coordinates; their comma becomes a space to form the arguments of the touch command.
        Program.Run("touch " + coin.Substring(13).Replace(',', ' '));
        Host.Run(3);

        Assert.Equal(gold, Gold);
        Assert.Equal(gold, Stat(STATS_TYPE.Total_Gold_Earned));
        Assert.Empty(Object.FindObjectsOfType<CoinDrop>());
    }

    [Fact]
    public void CoinsSplitTheGoldAndFlyInAfterFiveSeconds()
    {
        PoolCoin.Instance.DropCoin(Vector3.zero, 1, 16.5, 5);
        Assert.Equal(5, Object.FindObjectsOfType<CoinDrop>().Length);
        // Nothing is counted 4.5 seconds after the drop, and the full 17 is counted by 8.5
        // seconds.
        Host.Run(4.5f);
        Assert.Equal(0, Gold);
        Host.Run(4);
        Assert.Equal(17, Gold);

        // A drop of 2 gold leaves only 2 coins although 5 were asked for, and a drop of 0 adds
        // none.
        PoolCoin.Instance.DropCoin(Vector3.zero, 1, 2, 5);
        Assert.Equal(2, Object.FindObjectsOfType<CoinDrop>().Length);
        PoolCoin.Instance.DropCoin(Vector3.zero, 1, 0, 5);
        Assert.Equal(2, Object.FindObjectsOfType<CoinDrop>().Length);
    }

    [Fact]
    public void BossAfterTheWavesOpensTheNextStage()
    {
        for (int i = 0; i < 10; i++)
        {
            KillMob();
        }
        // Ten kills bring the boss, shown with its time gauge and leave button.
        Assert.Equal("Boss", Screen("Canvas/lbWave"));
        Assert.NotNull(Screen("Canvas/HpGauge/TimeGauge/lbTime"));
        Assert.NotNull(Screen("Canvas/BtLeave/lbLeave"));
        Sprite background = BackgroundScripts.Instance.m_Render.sprite;

        KillMob();
        Assert.Equal("2", Screen("Canvas/lbStage"));
        Assert.Equal("Wave 1/10", Screen("Canvas/lbWave"));
        Assert.NotEqual(background, BackgroundScripts.Instance.m_Render.sprite);
        Assert.Equal(2, Stat(STATS_TYPE.Highest_Stage_Reached));
        Restart();
        Assert.Equal("2", Screen("Canvas/lbStage"));
    }

    [Fact]
    public void BossTimerLeavesTheStageFarmedUntilFight()
    {
        for (int i = 0; i < 10; i++)
        {
            KillMob();
        }
        // After 31 seconds the boss is gone, the fight button shows, and further kills don't bring
        // the wave label back.
        Host.Run(31);
        Assert.Null(Screen("Canvas/lbWave"));
        Assert.NotNull(Screen("Canvas/BtFight/lbFight"));
        KillMob();
        Assert.Null(Screen("Canvas/lbWave"));

        Press("fight");
        Host.Run(0.5f);
        Assert.Equal("Boss", Screen("Canvas/lbWave"));
        Press("leave");
        Host.Run(0.5f);
        Assert.NotNull(Screen("Canvas/BtFight/lbFight"));
        Restart();
        Assert.Equal("1", Screen("Canvas/lbStage"));
        Assert.NotNull(Screen("Canvas/BtFight/lbFight"));
    }

    [Fact]
    public void BossHasMoreHpAndGoldByTheStagesLastDigit()
    {
        MobData data = new MobData();
        data.CalData(3, 0);
        Assert.True(data.IsBoss);
        // Stage 3 is a boss at 6 × 17.5 × 1.39^3, about 282 after Ceiling, and stage 10 uses a
        // factor of 10. Wave 4 of stage 10 is an ordinary mob.
        Assert.Equal(System.Math.Ceiling(6 * 17.5f * System.Math.Pow(1.39f, 3)), data.HpFinal);
        Assert.Equal(30, data.BossTimeFinal);
        data.CalData(10, 0);
        Assert.Equal(System.Math.Ceiling(10 * 17.5f * System.Math.Pow(1.39f, 10)), data.HpFinal);
        Assert.Equal(System.Math.Ceiling(3 * (data.MobNormalHp(10) * 0.008f + 0.0002f * 10)), data.GoldFinal);
        data.CalData(10, 4);
        Assert.False(data.IsBoss);
        Assert.Equal(data.MobNormalHp(10), data.HpFinal);
        Scene.Stage.SetDoubleCoin(true);
        // The expected value doubles the already ceiled gold, so the doubling is applied after
        // rounding.
        Assert.Equal(2 * System.Math.Ceiling(data.MobNormalHp(10) * 0.008f + 0.0002f * 10), data.MobNormalGold(10));
    }
}
