// Test helper: boots the game as the Player does (scenes, "boot") into fresh data folders, against a server stand-in of
// its own on a free port, driving the frame loop.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using WeldaNex;
using Xunit;

[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection { }

public static class GameBoot
{
    public const string TitlePage = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenTitle/Pages/UIPageTitle_Main";

    static string data;
    static HttpListener server;

    /// <summary>Resets the engine, boots the game with empty saved data against a server serving serverData (else the
    /// stand-in's own data) and runs until the title page is up.</summary>
    public static void ToTitle(string serverData = null)
    {
        Engine.Reset();
        if (data == null) AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(data, true);
        else Directory.Delete(data, true);
        data = Path.Combine(Path.GetTempPath(), "act-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(data, "persistent"));
        Environment.SetEnvironmentVariable("UNITY_TEMPORARY_CACHE_PATH", Path.Combine(data, "cache"));
        Environment.SetEnvironmentVariable("GAME_SERVER_QUIET", "1");
        // the account the game keeps in memory (a static singleton) starts anew, as in a new process
        typeof(AccountManager).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Activator.CreateInstance(typeof(AccountManager), true));
        StartServer(serverData ?? Server.DefaultData);
        Program.Boot();
        Assert.True(Engine.RunUntil(() => TextScreen.Find(TitlePage + "/Buttons/btNext") != null, 3000), "the title page never came up");
    }

    /// <summary>Waits for the object at that path and for its pages to settle, then taps it, as the Player's "tap" does.</summary>
    public static void Tap(string path)
    {
        Assert.True(Engine.RunUntil(() => TextScreen.Find(path) != null, 1200), "no " + path + "\n" + TextScreen.Snapshot());
        var pages = TextScreen.Find(path).GetComponentInParent<SAUIContentManager>();
        Assert.True(Engine.RunUntil(() => pages == null || pages.IsStateIdle, 1200), "the pages never settled");
        Engine.RunFrames(10);
        Assert.True(UICamera.Tap(TextScreen.Find(path)), path + " cannot be touched");
    }

    /// <summary>Sets the UIInput at that path to the text and submits it, as the Player's "type" does.</summary>
    public static void Type(string path, string text)
    {
        Assert.True(Engine.RunUntil(() => TextScreen.Find(path) != null, 1200), "no " + path + "\n" + TextScreen.Snapshot());
        var input = TextScreen.Find(path).GetComponent<UIInput>();
        input.value = text;
        input.Submit();
    }

    /// <summary>The requests the game sent to that API ("group/api"), their posted forms decoded.</summary>
    public static string[] Sent(string api)
    {
        string prefix = "appli/" + api + ".json ";
        lock (Server.Requests) return Server.Requests.Where(r => r.StartsWith(prefix)).Select(r => r.Substring(prefix.Length)).ToArray();
    }

    // A server of the test's own on a free port; the game's settings point at it.
    static void StartServer(string serverData)
    {
        if (server != null) server.Close();
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = Server.Start(port, serverData);
        lock (Server.Requests) Server.Requests.Clear();
        Setting("apiBaseURL", "http://127.0.0.1:" + port + "/");
        Setting("longPollingApiBaseURL", "");
    }

    /// <summary>Sets one of the game's settings (SAGameSettings) as its settings file would.</summary>
    public static void Setting(string name, string value)
    {
        typeof(SAGameSettings).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(SAGameSettings.Instance, value);
    }
}
