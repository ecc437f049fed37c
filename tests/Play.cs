using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test plays the game scene through the example's commands, with its own empty save folder.
public abstract class Play : IDisposable
{
    /// <summary>
    /// A fresh folder per test keeps one test's save from being loaded by the next.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "survival-test-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> logs = new List<string>();

    protected Play()
    {
        // The variable must be set before Start so the program saves into this folder.
        Environment.SetEnvironmentVariable("SURVIVAL_SAVE_DIR", dir);
        Start();
    }

    /// Starts the program again on the same save folder.
    protected void Start()
    {
        Host.Start();
        // Each call subscribes again, so after a restart every message is added once per start so
        // far.
        Application.logMessageReceived += (m, s, t) => logs.Add(t == LogType.Log ? m : t + ": " + m);
    }

    /// <summary>
    /// The folder is removed with everything the program saved into it.
    /// </summary>
    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>
    /// Commands that print nothing return null and are left out of the joined output.
    /// </summary>
    protected string Run(params string[] commands) => string.Join("\n", commands.Select(Host.Run).Where(r => r != null));

    protected string Get(string path, string field) => Host.Get(Obj(path), field);

    protected static GameObject Obj(string path) => Engine.FindPath(path, true);

    protected static T C<T>(string path) => Obj(path).GetComponent<T>();

    protected static GameController GC => C<GameController>("GameController");
    protected static PlayerData PD => C<PlayerData>("GameController");

    /// A new game through the intro and the tutor, then playing.
    protected void Begin()
    {
        Run("frames 5", "click intro IntroAndSkip.SetStart", "frames 450", "tap Canvas/Tutor/Close", "frames 2");
    }

    /// Walks from the start, out of every resource's reach, to a resource and gathers it with the Loot button.
    protected void Gather(int x, int z) =>
        Run("move FPSController 0 1 0", "frames 2", $"move FPSController {x} 1 {z}", "frames 2", "tap Canvas/Game/Playing/BtnLoot", "frames 80");

    /// Opens the inventory and taps an item in the backpack.
    protected void Use(ItemType t) => Run("tap Canvas/Game/Playing/BtnInventory", $"tap Canvas/Game/Inventory/Backpack/{t}InventoryItem(Clone)");

    /// Saves, quits and starts the program again.
    protected void Restart()
    {
        Run("tap Canvas/Game/Playing/BtnSave");
        Application.Quit();
        Start();
    }

    /// <summary>
    /// An item that isn't in the backpack counts as 0.
    /// </summary>
    protected int Count(ItemType t) => InventoryBackpack.Instance.itemsDictionary.TryGetValue(t, out var i) ? i.count : 0;

    /// <summary>
    /// Only exceptions fail a test; warnings and errors don't.
    /// </summary>
    protected void NoExceptions() => Assert.DoesNotContain(logs, l => l.StartsWith("Exception"));
}
