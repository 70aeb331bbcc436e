// Test helper: boots the game as the Player does (scenes, "boot") into fresh data folders, against a server stand-in of
// its own on a free port, driving the frame loop.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using WeldaNex;
using Xunit;

/// <summary>
/// Tests share one engine, static fields, a server and environment variables, so they must run one
/// at a time.
/// </summary>
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection { }

public static class GameBoot
{
    public const string TitlePage = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenTitle/Pages/UIPageTitle_Main";
    public const string MyPage = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIPageMypage_Main";
    public const string UserID = "1";

    /// <summary>
    /// This is the current boot's data folder, null until the first boot.
    /// </summary>
    static string data;
    /// <summary>
    /// This is closed and replaced at every boot.
    /// </summary>
    static HttpListener server;

    /// <summary>Resets the engine, boots the game with empty saved data against a server serving serverData (else the
    /// stand-in's own data) with the header serverHeader (see ServerHeader) and runs until the title page is up.</summary>
    public static void ToTitle(string serverData = null, string serverHeader = null)
    {
        Boot(serverData, serverHeader, null);
    }

    /// <summary>Boots as a registered user whose tutorial has ended (the saved data that registration, the download and
    /// the tutorial write), taps the title's start button and runs until my page is up and idle (or has opened what
    /// user/mainPage asks for over itself).</summary>
    public static void ToMyPage(string serverData = null)
    {
        ToTitleAsUser(serverData);
        // The title page is already idle, so it is tapped directly without GameBoot.Tap's wait.
        Assert.True(UICamera.Tap(TextScreen.Find(TitlePage + "/Buttons/btNext")));
        Assert.True(Engine.RunUntil(() =>
        {
            // up and idle, or idle under a page that it opened over itself
            var go = GameObject.Find(MyPage);
            var page = go == null ? null : go.GetComponent<SAUIContentBase>();
            // A busy page still counts once something else is current over it.
            return page != null && page.IsInitComplete && page.ContentRoot.IsStateIdle && (!page.IsBusy || !page.ContentRoot.IsCurrent(page));
        }, 6000), "my page never came up\n" + TextScreen.Snapshot());
    }

    /// <summary>Boots as a registered user whose tutorial has ended (or was saved at that step) and runs until the title
    /// page is idle.</summary>
    public static void ToTitleAsUser(string serverData = null, AppTutorialManager.STEP step = AppTutorialManager.STEP.S0990_FINISHED)
    {
        Boot(serverData, null, () =>
        {
            // as AccountManager's recorded properties (SAUtil_DataRecorder) and the bundle download save them
            Save("USER_ID", UserID);
            Save("PASSWORD", "local");
            Save("USER_NAME", "Player");
            // The step is saved as its integer value in text.
            Save("TUTORIAL_STEP", ((int)step).ToString());
            Save("FIRST_MIGRATION", "0"); // my page's one-time migration notice seen
            // The bundle download is marked complete at the game's current bundle version.
            PlayerPrefs.SetInt(AppManager.DOWNLOAD_COMPLETE, 1);
            PlayerPrefs.SetString(AppManager.LATEST_VERSION_NUMBER, SAGameSettings.Instance.BundleVersion);
            // These values are written out before Program.Boot reads them; Boot calls this
            // callback first.
            PlayerPrefs.Save();
        });
        Assert.True(Engine.RunUntil(() => Idle(TitlePage), 600));
    }

    /// <summary>Boots with no user and registers one by taps, as a new player does: the title's start button, the download
    /// dialog, the agreement, the name, its confirmation, no Twitter, the boot tips' start; the tutorial's first step follows.</summary>
    public static void Register(string name)
    {
        const string pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenRegist/Pages/";
        ToTitle();
        Tap(TitlePage + "/Buttons/btNext");
        Tap(pages + "UIPageCommon_OkDialog/btOk");
        Tap(pages + "UIPageTitle_Regist/tgAgreement");
        Type(pages + "UIPageTitle_Regist/inputName", name);
        Tap(pages + "UIPageTitle_Regist/btConfirm");
        Tap(pages + "UIPageCommon_YesNoDialog/btYes");
        // The No answers the Twitter question; each tap waits for its own target.
        Tap(pages + "UIPageCommon_YesNoDialog/btNo");
        Tap(pages + "UIPageCommon_BootTips/NextButton");
    }

    /// <summary>Whether the page at that path is up, its content manager idle and the page not busy.</summary>
    public static bool Idle(string path)
    {
        var go = GameObject.Find(path);
        var page = go == null ? null : go.GetComponent<SAUIContentBase>();
        // Unlike ToMyPage's check, this one does not require IsInitComplete.
        return page != null && page.ContentRoot.IsStateIdle && !page.IsBusy;
    }

    static void Save(string key, string value)
    {
        // Values are saved encrypted with the game's own EncryptRJ256, the form in which its reads
        // expect them.
        PlayerPrefs.SetString(key, SAUtility.EncryptRJ256(value));
    }

    static void Boot(string serverData, string serverHeader, Action saved)
    {
        // The engine is reset before anything of the previous boot is touched.
        Engine.Reset();
        // Only the first boot registers the exit handler. It reads the field at exit, so it
        // deletes whichever folder is current then. Later boots delete the previous folder right
        // away.
        if (data == null) AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(data, true);
        else Directory.Delete(data, true);
        // "N" gives 32 hex digits with no hyphens, so every boot gets a new folder.
        data = Path.Combine(Path.GetTempPath(), "act-" + Guid.NewGuid().ToString("N"));
        // These variables must be set before ServerHeader, the server and the game read them.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(data, "persistent"));
        Environment.SetEnvironmentVariable("UNITY_TEMPORARY_CACHE_PATH", Path.Combine(data, "cache"));
        Environment.SetEnvironmentVariable("GAME_SERVER_QUIET", "1");
        Environment.SetEnvironmentVariable("GAME_SERVER_HEADER", Path.Combine(data, "header.json"));
        ServerHeader(serverHeader);
        // With null, the server serves its default data.
        StartServer(serverData ?? Server.DefaultData);
        // The saved data is written after the folders exist and before the boot reads it.
        if (saved != null) saved();
        // a new process: AccountManager reads the saved data afresh
        typeof(AccountManager).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic)
            .SetValue(null, Activator.CreateInstance(typeof(AccountManager), true));
        Program.Boot();
        Assert.True(Engine.RunUntil(() => TextScreen.Find(TitlePage + "/Buttons/btNext") != null, 3000), "the title page never came up");
    }

    /// <summary>A copy of the stand-in's data in which the answer of each API ("group/api") has the given top-level fields
    /// (a JSON object) replaced: for a test whose server answers differ from the stand-in's.</summary>
    public static string ServerDataWith(params (string api, string fields)[] answers)
    {
        // Each call makes its own copy, deleted when the process exits.
        string copy = Path.Combine(Path.GetTempPath(), "act-server-" + Guid.NewGuid().ToString("N"));
        AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(copy, true);
        foreach (var file in Directory.GetFiles(Server.DefaultData, "*", SearchOption.AllDirectories))
        {
            // The folder layout is kept, so each API's file sits at the same relative path.
            string to = Path.Combine(copy, Path.GetRelativePath(Server.DefaultData, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        foreach (var answer in answers)
        {
            string file = Path.Combine(copy, "appli", answer.api + ".json");
            // The answer must already be a JSON object file under appli.
            var result = JsonNode.Parse(File.ReadAllText(file)).AsObject();
            // Fields given replace existing ones or are added, and a JSON null sets the field to
            // null. Each value is cloned because a node that already has a parent cannot be added
            // to another.
            foreach (var field in JsonNode.Parse(answer.fields).AsObject().ToList()) result[field.Key] = field.Value == null ? null : field.Value.DeepClone();
            File.WriteAllText(file, result.ToJsonString());
        }
        return copy;
    }

    /// <summary>The header (JSON) that the server answers the APIs with from now on; null: authorised, no error.</summary>
    public static void ServerHeader(string json)
    {
        // The path comes from Boot, and data must be set, so this works only during or after a
        // boot.
        string file = Environment.GetEnvironmentVariable("GAME_SERVER_HEADER");
        Directory.CreateDirectory(data);
        // File.Delete on a missing file does nothing, so null can be set twice.
        if (json == null) File.Delete(file);
        else File.WriteAllText(file, json);
    }

    /// <summary>Waits for the active object at that path (its button enabled), taps it as a touch would, and lets the
    /// game answer.</summary>
    public static void Tap(string path)
    {
        // Objects without a UIButton count as ready once found; a button must also be enabled.
        Assert.True(Engine.RunUntil(() => { var go = TextScreen.Find(path); return go != null && (go.GetComponent<UIButton>() == null || go.GetComponent<UIButton>().isEnabled); }, 3000), "no " + path + "\n" + TextScreen.Snapshot());
        // Settling frames before the touch.
        Engine.RunFrames(30);
        Assert.True(TextScreen.Tap(TextScreen.Find(path)), path + " cannot be touched");
        Engine.RunFrames(30);
    }

    /// <summary>Drags a finger from the object at one path to the object at another (widgets, or 3D objects seen by a camera,
    /// as the board's panels), as the Player's drag does, and lets the game answer.</summary>
    public static void Drag(string from, string to)
    {
        Assert.True(Engine.RunUntil(() => TextScreen.Find(from) != null && TextScreen.Find(to) != null, 3000), "no " + from + " or " + to);
        Assert.True(TextScreen.Drag(TextScreen.Find(from), TextScreen.Find(to)), from + " cannot be dragged to " + to);
        Engine.RunFrames(30);
    }

    /// <summary>Types the text into the input at that path and submits it (or picks that item of a popup list).</summary>
    public static void Type(string path, string text)
    {
        Assert.True(Engine.RunUntil(() => TextScreen.Find(path) != null, 3000), "no " + path);
        Assert.True(TextScreen.Type(TextScreen.Find(path), text), "nothing to type into at " + path);
        Engine.RunFrames(30);
    }

    /// <summary>The requests the game sent to that API ("group/api"), their posted forms decoded.</summary>
    public static string[] Sent(string api)
    {
        string prefix = "appli/" + api + ".json ";
        // The server also records into Requests, so it is read under its lock. The prefix ends in
        // a space, so "bbs/send" does not match "bbs/sendMessage".
        lock (Server.Requests) return Server.Requests.Where(r => r.StartsWith(prefix)).Select(r => r.Substring(prefix.Length)).ToArray();
    }

    // A server of the test's own on a free port; the game's settings point at it.
    static void StartServer(string serverData)
    {
        // The previous boot's server is closed before a new port is taken.
        if (server != null) server.Close();
        // Port 0 lets the system pick a free port. The probe is stopped so the server can bind
        // that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = Server.Start(port, serverData);
        // Cleared at each boot, so Sent sees only this boot's requests.
        lock (Server.Requests) Server.Requests.Clear();
        Setting("apiBaseURL", "http://127.0.0.1:" + port + "/");
        Setting("longPollingApiBaseURL", "");
    }

    /// <summary>Sets one of the game's settings (SAGameSettings) as its settings file would.</summary>
    public static void Setting(string name, string value)
    {
        // GetField returns null for an unknown name, so a typo throws here.
        typeof(SAGameSettings).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(SAGameSettings.Instance, value);
    }
}
