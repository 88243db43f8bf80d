using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new game, as the example builds it, with a save folder of its own, and
/// unloads it afterwards.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected GameScene Scene;
    readonly string folder = Path.Combine(Path.GetTempPath(), "taprpg-" + Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        Host.PersistentDataPath = folder;
        Host.Logs.Clear();
        UnityEngine.Random.InitState(3);
        Common.m_Buy = TYPE_BUY.Buy1;
        Scene = GameScene.Load();
        Host.Run(1);
    }

    /// <summary>
    /// Quits and starts the game again from its save.
    /// </summary>
    protected void Restart()
    {
        Application.Quit();
        Host.UnloadScene();
        Host.QuitRequested = false;
        Scene = GameScene.Load();
        Host.Run(1);
    }

    /// <summary>
    /// The text of the label shown at this path, null when none is shown.
    /// </summary>
    protected static string Screen(string path)
    {
        foreach (string label in Program.Labels())
        {
            if (label.StartsWith(path + ": "))
            {
                return label.Substring(path.Length + 2);
            }
        }
        return null;
    }

    protected void Press(string button)
    {
        Assert.True(Scene.Press(button), button);
        Host.Frame();
    }

    protected static void Tap(int times)
    {
        for (int i = 0; i < times; i++)
        {
            Host.Touch(GameScene.MobPosition);
            Host.Run(0.07f);
        }
    }

    /// <summary>
    /// One tap with the hero's damage raised for it kills the mob; then its death and the next
    /// spawn run.
    /// </summary>
    protected static void KillMob()
    {
        EffectManager.Instance.UpdateEffect(301, 0, 1e6f);
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EFFECT, null);
        Tap(1);
        EffectManager.Instance.RemoveEffect(301, 0, 1e6f);
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EFFECT, null);
        Host.Run(1.1f);
    }

    protected static double Gold
    {
        get { return ResourceManager.Instance.GetResource(1).ValueCurrent; }
    }

    protected static void AddGold(double value)
    {
        ResourceManager.Instance.UpdateResourceValue(1, value);
    }

    protected static double Stat(STATS_TYPE type)
    {
        foreach (StatsData stats in StatsManager.Instance.GetAllStats())
        {
            if (stats.Type == type)
            {
                return stats.Value;
            }
        }
        return -1;
    }

    public void Dispose()
    {
        Host.UnloadScene();
        Directory.Delete(folder, true);
    }
}
