using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, a fresh GAME_DATA folder and a seeded Random, and plays
/// through the host's commands as a player would.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Logs = new List<string>();
    protected HostCommands Host;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA", Directory.CreateTempSubdirectory().FullName);
        Environment.SetEnvironmentVariable("REMOTE_CONFIG", null);
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        Application.logMessageReceived += OnLog;
        Scenes.Register();
    }

    void OnLog(string text, string stack, LogType type) => Logs.Add(type == LogType.Log ? text : type + ": " + text);

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        FakeStore.PayPurchases(false);
    }

    protected List<string> Load(string scene = "Gameplay")
    {
        Engine.LoadScene(scene);
        Host = new HostCommands();
        return Do("look");
    }

    protected List<string> Do(params string[] commands) => commands.SelectMany(c => Host.Execute(c)).ToList();

    // Holds the power bar for the given time and lets go.
    protected List<string> Launch(float hold) => Do("hold PowerBar", "wait " + hold, "release PowerBar");

    // Runs frames until the condition holds (or the time is up) and reports whether it held.
    protected static bool RunUntil(Func<bool> done, float seconds)
    {
        for (float end = Engine.Now + seconds; Engine.Now < end; Engine.Frame())
            if (done())
                return true;
        return done();
    }

    protected static string Text(string name) =>
        UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().First(t => t.name == name).text;

    protected static Stickman Man => UnityEngine.Object.FindObjectOfType<Stickman>();

    protected static T Find<T>(string name) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);

    protected static bool Shown(string name) => Find<Transform>(name) != null;

    protected void NoErrors() => Assert.DoesNotContain(Logs, l => l.StartsWith("Exception") || l.StartsWith("Error"));
}
