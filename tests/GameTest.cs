using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a reset engine, a fresh data folder and the map loaded as the start loads it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "rampage-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Boot();
    }

    /// <summary>
    /// Starts the game again on the same data folder, as a new launch does.
    /// </summary>
    protected void Boot()
    {
        Engine.Reset();
        // A launch is a new process, so the music starts again.
        typeof(PritaLor.GameManager).GetField("musicPlaying", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Game.Boot(folder);
    }

    protected string Do(params string[] lines)
    {
        return string.Concat(lines.Select(Game.Command));
    }

    /// <summary>
    /// The text of the first shown line whose path ends with the given name.
    /// </summary>
    protected string Shown(string name)
    {
        string line = Game.Command("show").Split('\n').FirstOrDefault(l => l.Split(": ")[0].EndsWith(name));
        return line == null ? null : line.Substring(line.IndexOf(": ") + 2);
    }

    protected JObject Saved()
    {
        return JObject.Parse(File.ReadAllText(Path.Combine(folder, "state.json")));
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(folder, true);
    }
}
