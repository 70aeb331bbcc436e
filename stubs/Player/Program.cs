// The start: stands in for the Unity player, the game's host (see README, "Start"). Boots the game and runs its frame loop,
// printing the UI whenever it settles; reads commands from standard input: tap, type, drag, run, print, quit. --log shows the game's log.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const int Settle = 15;      // frames the UI stays the same before it is printed
    const int Idle = 300;       // frames the UI stays the same before commands are read
    const int MaxFrames = 6000; // frames run at most before commands are read

    static string printed = "";

    public static int Main(string[] args)
    {
        // the game's log and the server's requests only with --log (errors always, on standard error)
        bool log = Array.IndexOf(args, "--log") >= 0;
        Debug.PrintLogs = log;
        if (!log) Environment.SetEnvironmentVariable("GAME_SERVER_QUIET", "1");
        bool quit = false;
        Application.quitting += () => quit = true;
        try { Boot(); }
        catch (InvalidOperationException ex)
        {
            Console.Error.WriteLine("Player: " + ex.Message);
            return 1;
        }
        RunUntilIdle();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "":
                    break;
                case "tap":
                    var target = Find(rest);
                    if (target == null) break;
                    if (!TextScreen.Tap(target)) Console.WriteLine("(" + rest + " cannot be touched)");
                    RunUntilIdle();
                    break;
                case "type":
                    int cut = rest.IndexOf(' ');
                    var inputObject = Find(cut < 0 ? rest : rest.Substring(0, cut));
                    if (inputObject == null) break;
                    if (!TextScreen.Type(inputObject, cut < 0 ? "" : rest.Substring(cut + 1))) { Console.WriteLine("(no UIInput or item of a popup list there)"); break; }
                    RunUntilIdle();
                    break;
                case "drag":
                    int gap = rest.IndexOf(' ');
                    var from = gap < 0 ? null : Find(rest.Substring(0, gap));
                    var to = from == null ? null : Find(rest.Substring(gap + 1).Trim());
                    if (to == null) break;
                    if (!TextScreen.Drag(from, to)) Console.WriteLine("(" + rest + " cannot be dragged)");
                    RunUntilIdle();
                    break;
                case "run":
                    int n;
                    Engine.RunFrames(int.TryParse(rest, out n) ? n : 1);
                    Print(TextScreen.Snapshot());
                    break;
                case "print":
                    Print(TextScreen.Snapshot());
                    break;
                case "quit":
                    quit = true;
                    break;
                default:
                    Console.WriteLine("commands: tap <path> | type <path> <text> | drag <from-path> <to-path> | run <frames> | print | quit");
                    break;
            }
        }
        return 0;
    }

    /// <summary>What the host does at launch: the server if none answers, the scenes registered, "boot" loaded (also for tests).</summary>
    public static void Boot()
    {
        StartServerIfNone();
        Scenes.Register();
        SceneManager.LoadScene("boot");
    }

    static GameObject Find(string path)
    {
        var go = TextScreen.Find(path);
        if (go == null) Console.WriteLine("(no active object " + path + ")");
        return go;
    }

    // Runs frames, printing the UI each time it settles, until it stays the same for a while. A state that passes
    // before it settles shows only its lines that are new, marked "~". A running countdown (a settled UI of which only the
    // digits of texts change) does not keep the user waiting: its ticks are neither waited for nor printed.
    static void RunUntilIdle()
    {
        string last = TextScreen.Snapshot();
        int same = 0, still = 0;
        bool ticked = false;
        for (int i = 0; i < MaxFrames && still < Idle && !Application.isQuitting; i++)
        {
            Engine.Step();
            still++;
            string now = TextScreen.Snapshot();
            if (now != last)
            {
                bool tick = same >= Settle && Digitless(now) == Digitless(last);
                if (!tick)
                {
                    if (same < Settle && !ticked && last != printed) PrintPassing(last);
                    still = 0;
                }
                ticked = tick;
                last = now;
                same = 0;
                continue;
            }
            if (++same == Settle && now != printed && !ticked) Print(now);
        }
        if (last != printed) Print(last);
    }

    // The screen with the digits of its texts (in quotes) left out.
    static string Digitless(string snapshot)
    {
        return Regex.Replace(snapshot, "\"[^\"\n]*\"", m => Regex.Replace(m.Value, "[0-9]", ""));
    }

    static void Print(string snapshot)
    {
        printed = snapshot;
        passing = new HashSet<string>(snapshot.Split('\n'));
        Console.WriteLine("---- frame " + Engine.FrameCount + " ----");
        Console.Write(snapshot.Length == 0 ? "(no UI)\n" : snapshot);
    }

    static HashSet<string> passing = new HashSet<string>();

    static void PrintPassing(string snapshot)
    {
        foreach (var line in snapshot.Split('\n'))
            if (line.Length > 0 && passing.Add(line)) Console.WriteLine("~ " + line);
    }

    // The server the game's settings point at (GAME_SERVER_PORT moves it to another port of this machine): started here
    // unless one answers already.
    static void StartServerIfNone()
    {
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        if (!string.IsNullOrEmpty(port))
            typeof(WeldaNex.SAGameSettings).GetField("apiBaseURL", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
                .SetValue(WeldaNex.SAGameSettings.Instance, "http://127.0.0.1:" + port + "/");
        var url = new Uri(WeldaNex.SAGameSettings.Instance.GetCurrentApiBaseURL());
        try
        {
            using (var client = new TcpClient()) client.Connect(url.Host, url.Port);
            return;
        }
        catch (SocketException) { }
        Server.Start(url.Port, Server.DefaultData);
    }
}
