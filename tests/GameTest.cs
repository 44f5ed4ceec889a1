using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scenes into the engine stand-in, steps frames without pacing and reads what
/// the game logged and played.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();

    protected GameTest()
    {
        PlayerLoop.Unload();
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        PlayerLoop.Unload();
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        Log.Add(condition);
    }

    protected void Load(string scene)
    {
        Assert.True(Scenes.Load(scene));
        PlayerLoop.Step();
    }

    /// <summary>
    /// Steps frames until the condition holds; fails after the given game time.
    /// </summary>
    protected void Until(Func<bool> condition, float seconds = 30)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i * Time.deltaTime < seconds, "timed out; log: " + string.Join(" | ", Log.TakeLast(10)));
            PlayerLoop.Step();
        }
    }

    protected void Click(string name)
    {
        Assert.True(PlayerLoop.Click(Scenes.Find(name)), "not clickable: " + name);
        PlayerLoop.Step();
    }

    /// <summary>
    /// The sounds started so far, but for the named effects.
    /// </summary>
    protected List<string> Sounds(params string[] except)
    {
        return Log.Where(l => l.StartsWith("♪ ")).Select(l => l.Substring(2)).Where(s => !except.Contains(s)).ToList();
    }

    /// <summary>
    /// The unique name of the clickable object that shows the given picture.
    /// </summary>
    protected string Showing(string picture)
    {
        return Scenes.Clickables().First(c => Scenes.Shows(c.target).Split(", ").Contains(picture)).name;
    }

    protected string NotShowing(string picture, string prefix)
    {
        return Scenes.Clickables().First(c => c.name.StartsWith(prefix) && !Scenes.Shows(c.target).Split(", ").Contains(picture)).name;
    }
}
