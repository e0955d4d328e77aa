// The start: builds the main scene, activates it and runs it at 60 frames a second. Each line typed is input:
// an empty line taps the screen, a name clicks that active button or toggle (or a GUI button); end of input quits.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    const float Frame = 1f / 60f;

    public static void Main()
    {
        var lines = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();

        MainScene scene = MainScene.Build();
        scene.Root.SetActive(true);
        var clock = Stopwatch.StartNew();
        long frames = 0, nextInput = 0;
        NewGUI.State shown = NewGUI.State.Credits;
        while (!Host.QuitRequested)
        {
            if (NewGUI.currentState != shown) Console.WriteLine($"[screen: {shown = NewGUI.currentState}]");
            if (frames >= nextInput && lines.TryTake(out string line))
            {
                Apply(line.Trim());
                nextInput = frames + 60;
            }
            else if (frames >= nextInput && lines.IsCompleted) Application.Quit();
            Host.Frame(Frame);
            frames++;
            long ahead = (long)(frames * Frame * 1000) - clock.ElapsedMilliseconds;
            if (ahead > 0) Thread.Sleep((int)ahead);
        }
    }

    // A tap holds the finger down for a tenth of a second, as a player's does.
    static void Apply(string line)
    {
        if (line.Length == 0)
        {
            Input.PressMouse(0);
            for (int i = 0; i < 6; i++) Host.Frame(Frame);
            Input.ReleaseMouse(0);
        }
        else if (!UnityEngine.UI.UIHost.Click(line)) GUI.HostClick(line); // else a button drawn by OnGUI, such as a gift's Close
    }
}
