// The start: builds the main scene, activates it and runs it at 60 frames a second. Each line typed is input, taken
// one every pace seconds (1 at first): an empty line taps the screen; a number sets the pace for the lines that follow
// and takes no time itself;
// < and > swipe the shown scroll view; /pause and /resume are the device leaving and returning to the game; /gift CODE
// is the gift service delivering a gift; any other line clicks the active button or toggle of that name on the screen
// (or a GUI button). End of input quits. At the start the device reports the replay recorder ready, as a phone that records does.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const float Frame = 1f / 60f;
    const float Sweep = 0.25f; // of the screen's width, swept by a finger in a swipe
    static float pace = 1;

    public static void Main()
    {
        var lines = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();

        MainScene scene = MainScene.Build();
        scene.Root.SetActive(true);
        Everyplay.HostReportReady(true);
        var clock = Stopwatch.StartNew();
        long frames = 0, nextInput = 0;
        NewGUI.State shown = NewGUI.State.Credits;
        while (!Host.QuitRequested)
        {
            if (NewGUI.currentState != shown) Console.WriteLine($"[screen: {shown = NewGUI.currentState}]");
            if (frames >= nextInput && lines.TryTake(out string line))
            {
                nextInput = frames + (Apply(line.Trim()) ? (long)Math.Round(pace / Frame) : 0);
            }
            else if (frames >= nextInput && lines.IsCompleted) Application.Quit();
            Host.Frame(Frame);
            frames++;
            long ahead = (long)(frames * Frame * 1000) - clock.ElapsedMilliseconds;
            if (ahead > 0) Thread.Sleep((int)ahead);
        }
    }

    // A tap holds the finger down for a tenth of a second, as a player's does. False for a pace line, which takes no time.
    static bool Apply(string line)
    {
        if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            pace = seconds;
            return false;
        }
        if (line.Length == 0)
        {
            Input.PressMouse(0);
            for (int i = 0; i < 6; i++) Host.Frame(Frame);
            Input.ReleaseMouse(0);
        }
        else if (line == "<" || line == ">")
        {
            ScrollRect scroll = UnityEngine.Object.FindObjectOfType<ScrollRect>();
            if (scroll != null) UIHost.Drag(scroll.name, new Vector2((line == ">" ? -Sweep : Sweep) * Screen.width, 0));
        }
        else if (line == "/pause" || line == "/resume") Host.Pause(line == "/pause");
        else if (line.StartsWith("/gift ")) giftgamingSDK.giftgaming.HostDeliverGift(line.Substring(6).Trim());
        else if (!UIHost.Click(line)) GUI.HostClick(line); // else a button drawn by OnGUI, such as a gift's Close
        return true;
    }
}
