// Test helper: the game started as host/ starts it (same resources, scenes and commands), with its own
// PlayerPrefs file, its standard output captured, and shots aimed at world points.
using System;
using System.IO;
using System.Linq;
using CrossPromoServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class PlayedGame : IDisposable
{
    static AdServer server;
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly Commands commands;
    public readonly string PrefsFile;

    public PlayedGame(string prefsFile = null, string adUrl = null)
    {
        if (server == null)
        {
            server = new AdServer();
            server.Start();
        }
        PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        PlayerPrefs.FilePath = PrefsFile;
        Billing.Store.SetAnswerPaidForTests(false);
        Console.SetOut(output);
        commands = new Commands(output);
        GameScenes.Boot(adUrl ?? server.AdUrl);
        UnityEngine.Random.InitState(7);
        EngineLoop.Run(1f);
    }

    /// <summary>Everything printed since the start or the last call.</summary>
    public string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public void Do(params string[] lines)
    {
        foreach (string line in lines)
            commands.Run(line);
    }

    public string Show()
    {
        Printed();
        commands.Show();
        return Printed();
    }

    /// <summary>The shown text of the Text object NAME, or null when none is active.</summary>
    public string Text(string name)
    {
        string line = Show().Split('\n').FirstOrDefault(l => l.StartsWith("text ") && l.Contains("/" + name + ": "));
        return line?.Substring(line.IndexOf(": ") + 2).TrimEnd('\r');
    }

    public static Vector3 Screen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

    /// <summary>Presses at a world point above the witch, drags nowhere, releases: a shot.</summary>
    public void ShootAt(Vector3 world, float settle = 3f)
    {
        Vector3 s = Screen(world);
        Do($"down {s.x:0} {s.y:0}", $"up {s.x:0} {s.y:0}", $"wait {settle}");
    }

    /// <summary>True when the popup NAME shows.</summary>
    public bool Shows(string popup) => Show().Contains("popup " + popup + "\n");

    /// <summary>Taps the map icon of level n (1-based) where the screen shows it, and waits for its popup.</summary>
    public void TapLevel(int n)
    {
        string line = Show().Split('\n').First(l => l.Contains($"Points/Point{n}/LevelInstance(Clone)/Icon:"));
        Do("tap " + line.Substring(line.LastIndexOf(" at ") + 4), "wait 1");
    }

    /// <summary>
    /// Shoots until the cannon is empty or no duck is left, each shot at the lowest bubble of the loaded colour (this
    /// wins the shipped levels, Random being seeded) or, with lose, of another colour; returns when the last has landed.
    /// </summary>
    public void ShootAll(bool lose = false)
    {
        BubbleGridManager grid = GameSystem.Gameplay.GridManager;
        for (int tries = 0; tries < 60 && GameSystem.Gameplay.gameSession.ShotCount > 0 && !grid.matrix.IsGameOver(); tries++)
        {
            string main = GameObject.Find("MainBullet")?.GetComponent<SpriteRenderer>().sprite?.name;
            int id = main == null ? 0 : int.Parse(main.Substring(7));
            Bubble target = grid.matrix.bubbleList.Where(b => b != null && (b.swipeId == id) != lose).OrderBy(b => b.transform.position.y).FirstOrDefault();
            ShootAt(target != null ? target.transform.position : new Vector3(0, 3, 0), 0.05f);
            for (int i = 0; i < 100 && !grid.isReadyForNextShot && !grid.matrix.IsGameOver(); i++)
                Do("wait 0.05");
        }
    }

    /// <summary>A new start on the same PlayerPrefs file, as after quit.</summary>
    public PlayedGame Restart()
    {
        EngineLoop.Quit();
        Dispose();
        return new PlayedGame(PrefsFile);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }
}
