/*
 * Runs the game from the console. Main loads the game scene, runs one second, prints the commands
 * and button names, then hands each input line to Run until input ends or Run returns false. Run
 * turns commands into Host input and time steps, and show lists labels, projectiles and resting
 * coins. scene swaps the loaded scene and drops the GameScene when a developer scene is chosen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game on the engine stand-in: builds the scene, runs its frames and reads commands, one
/// a line, typed or piped: tap [n], touch &lt;x&gt; &lt;y&gt;, wait &lt;seconds&gt;, click &lt;name&gt;, show, log,
/// scene &lt;name&gt;, key &lt;name&gt;, fire &lt;x&gt; &lt;y&gt;, quit.
/// </summary>
public static class Program
{
    static GameScene game;

    public static void Main(string[] args)
    {
        // With an invariant culture, int.Parse and the coordinates Place prints use the same
        // number format on every machine, as float.Parse already does with its explicit culture.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        game = GameScene.Load();
        Host.Run(1f);
        Console.WriteLine("tap [n] | touch <x> <y> | wait <seconds> | click <name> | show | log | scene game|test|bullet|benchmark | key <KeyCode> | fire <x> <y> | quit");
        Console.WriteLine("buttons: " + string.Join(" ", game.Buttons.Keys));
        string line;
        // Application.Quit runs whether input ended or Run returned false.
        while ((line = Console.ReadLine()) != null && Run(line.Trim()))
        {
        }
        Application.Quit();
    }

    /// <summary>
    /// Carries out one command; false ends the game.
    /// </summary>
    public static bool Run(string line)
    {
        // Empty entries are dropped, so extra spaces are ignored and a blank line does nothing.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        switch (words[0])
        {
            case "tap":
                // tap 3 touches MobPosition three times, advancing 0.07 seconds after each. A
                // missing or non-numeric argument here or in touch, wait, key or fire throws.
                int n = words.Length > 1 ? int.Parse(words[1]) : 1;
                for (int i = 0; i < n; i++)
                {
                    Host.Touch(GameScene.MobPosition);
                    Host.Run(0.07f);
                }
                break;
            case "touch":
                Host.Touch(new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
                Host.Run(0.07f);
                break;
            case "wait":
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                // After a developer scene is loaded game is null, so every click prints no such
                // button.
                if (game != null && words.Length > 1 && game.Press(words[1]))
                {
                    Host.Frame();
                }
                else
                {
                    Console.WriteLine("no such button");
                }
                break;
            case "show":
                foreach (string label in Labels())
                {
                    Console.WriteLine(label);
                }
                break;
            case "log":
                foreach (string log in Host.Logs)
                {
                    Console.WriteLine(log);
                }
                // Clearing after printing makes each log show only entries added since the last
                // one.
                Host.Logs.Clear();
                break;
            case "scene":
                LoadScene(words.Length > 1 ? words[1] : "game");
                break;
            case "key":
                // Key names parse without regard to case, so key space gives KeyCode.Space.
                Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Host.Frame();
                break;
            case "fire":
                Host.Click(new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
                Host.Frame();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command");
                break;
        }
        // Any command ends the loop once Host.QuitRequested is set.
        return !Host.QuitRequested;
    }

    /// <summary>
    /// The screen's stand-in: every label shown, as "path: text".
    /// </summary>
    public static List<string> Labels()
    {
        List<string> labels = new List<string>();
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            // Disabled or empty Text is skipped; newlines become spaces so each label prints on
            // one line.
            if (text.enabled && !string.IsNullOrEmpty(text.text))
            {
                labels.Add(Path(text.transform) + ": " + text.text.Replace("\n", " "));
            }
        }
        foreach (TMPro.TextMeshPro text in UnityEngine.Object.FindObjectsOfType<TMPro.TextMeshPro>())
        {
            labels.Add(Path(text.transform) + ": " + text.text);
        }
        foreach (ProjectileScript shot in UnityEngine.Object.FindObjectsOfType<ProjectileScript>())
        {
            labels.Add(Place(shot.transform));
        }
        foreach (CoinDrop coin in UnityEngine.Object.FindObjectsOfType<CoinDrop>())
        {
            // Only coins whose velocity is exactly zero are listed.
            if (coin.rigidbody.velocity == Vector2.zero)
            {
                labels.Add(Place(coin.transform));
            }
        }
        return labels;
    }

    static string Place(Transform t)
    {
        return Path(t) + ": " + t.position.x + "," + t.position.y;
    }

    static string Path(Transform t)
    {
        // Walks up the parents: lbGold under Gold under Canvas prints Canvas/Gold/lbGold.
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    /// <summary>
    /// The game, or one of the developer scenes that come with it.
    /// </summary>
    static void LoadScene(string name)
    {
        Application.Quit();
        Host.UnloadScene();
        // QuitRequested is cleared after the quit and unload, since Run ends the loop whenever it
        // is set.
        Host.QuitRequested = false;
        // game stays null for developer scenes; the default case, which any unknown name reaches,
        // loads the game again.
        game = null;
        switch (name)
        {
            case "test":
                Host.LoadScene(DevScenes.Test);
                break;
            case "bullet":
                Host.LoadScene(DevScenes.Bullet);
                break;
            case "benchmark":
                Host.LoadScene(DevScenes.Benchmark);
                break;
            default:
                game = GameScene.Load();
                break;
        }
        Host.Frame();
    }
}
