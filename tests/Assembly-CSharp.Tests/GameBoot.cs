// Test helper: boots the game as the Player does (server stand-in, scenes, "boot") into fresh data folders, driving the frame loop.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection { }

public static class GameBoot
{
    public const string TitlePage = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenTitle/Pages/UIPageTitle_Main";

    static string data;

    /// <summary>Resets the engine, boots the game with empty saved data and runs until the title page is up.</summary>
    public static void ToTitle()
    {
        Engine.Reset();
        if (data == null) AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(data, true);
        else Directory.Delete(data, true);
        data = Path.Combine(Path.GetTempPath(), "act-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(data, "persistent"));
        Environment.SetEnvironmentVariable("UNITY_TEMPORARY_CACHE_PATH", Path.Combine(data, "cache"));
        Environment.SetEnvironmentVariable("GAME_SERVER_QUIET", "1");
        Program.Boot();
        Assert.True(Engine.RunUntil(() => TextScreen.Find(TitlePage + "/Buttons/btNext") != null, 3000), "the title page never came up");
    }
}
