// Test helper: a fresh engine, fresh prefs and the game's static fields as at the program's start, then the main scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Fresh
{
    static readonly List<(FieldInfo field, object value)> statics = new List<(FieldInfo, object)>();

    // The game's statics, and the stand-ins' static events, as they were before any scene ran.
    static Fresh()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), $"critter-tests-prefs-{Environment.ProcessId}.json"));
        foreach (Type t in typeof(GameController).Assembly.GetTypes().Concat(typeof(Host).Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters))
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            bool game = t.Assembly == typeof(GameController).Assembly;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly && (game || typeof(Delegate).IsAssignableFrom(f.FieldType)))
                    statics.Add((f, f.GetValue(null)));
        }
    }

    public static void Reset()
    {
        Clear();
        PlayerPrefs.DeleteAll();
    }

    static void Clear()
    {
        Host.Reset();
        foreach (var (field, value) in statics) field.SetValue(null, value);
    }

    /// <summary>A new install's main scene, activated, after the given seconds of frames.</summary>
    public static MainScene Scene(float seconds = 0)
    {
        Reset();
        return Start(seconds);
    }

    /// <summary>The main scene on the prefs as they are (a restart), activated, after the given seconds of frames.</summary>
    public static MainScene Start(float seconds = 0)
    {
        Clear();
        PlayerPrefs.Reload();
        MainScene scene = MainScene.Build();
        scene.Root.SetActive(true);
        Host.Run(seconds);
        return scene;
    }

    /// <summary>A tap as the example gives it: the finger down for a tenth of a second.</summary>
    public static void Tap(float after = 0.5f)
    {
        Input.PressMouse(0);
        Host.Run(0.1f);
        Input.ReleaseMouse(0);
        Host.Run(after);
    }

    /// <summary>What the scripts and the stand-ins print while the action runs.</summary>
    public static string Printed(Action action)
    {
        TextWriter was = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(was); }
        return log.ToString();
    }

    /// <summary>Waits for the game to end, then taps through the screens after it to the main menu.</summary>
    public static void ToMenu()
    {
        for (int i = 0; i < 40 && GameController.CurrentState != GameController.State.Menu; i++) Host.Run(0.5f);
        for (int i = 0; i < 10 && NewGUI.currentState != NewGUI.State.MainMenu; i++) Tap();
    }

    public static void Click(string name, float after = 0.5f)
    {
        Assert.True(UnityEngine.UI.UIHost.Click(name), "no active button " + name);
        Host.Run(after);
    }
}
