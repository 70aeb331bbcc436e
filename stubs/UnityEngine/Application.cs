// Stands in for UnityEngine.Application: platform facts, data folders, log event, OpenURL and Quit.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        internal static void RaiseLog(string condition, string stack, LogType type)
        {
            var h = logMessageReceived;
            if (h != null) h(condition, stack, type);
            var t = logMessageReceivedThreaded;
            if (t != null) t(condition, stack, type);
        }

        [Obsolete] public static void RegisterLogCallback(LogCallback handler) { logMessageReceived += handler; }

        /// <summary>The platform the game believes it runs on: UNITY_PLATFORM (a RuntimePlatform name), else Android; the Player or a test may change it.</summary>
        public static RuntimePlatform platform { get; set; } = DefaultPlatform();

        static RuntimePlatform DefaultPlatform()
        {
            RuntimePlatform p;
            string v = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
            return v != null && Enum.TryParse(v, out p) ? p : RuntimePlatform.Android;
        }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        /// <summary>
        /// Always true here, where Unity reports whether the player window has focus.
        /// </summary>
        public static bool isFocused { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get; set; } = "1.0.0";
        /// <summary>
        /// A fixed version string, not the engine that actually runs.
        /// </summary>
        public static string unityVersion { get { return "2017.4.0f1"; } }
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
        public static string identifier { get; set; } = "com.company.game";
        [Obsolete] public static string bundleIdentifier { get { return identifier; } }
        /// <summary>
        /// Japanese unless set, where Unity's read-only value is the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
        /// <summary>
        /// Reachable by local network unless set, where Unity's read-only value follows the
        /// device's actual connection.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        public static bool isQuitting { get; private set; }

        /// <summary>URLs the game asked to open (nothing is opened).</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>Raised when the game calls Quit; the Player ends its loop.</summary>
        public static event Action quitting;

        internal static void ResetState()
        {
            OpenedURLs.Clear();
            isQuitting = false;
        }

        public static void Quit()
        {
            isQuitting = true;
            Engine.SendApplicationQuit();
            var h = quitting;
            if (h != null) h();
        }

        static string Root
        {
            get { return Environment.GetEnvironmentVariable("UNITY_DATA_ROOT") ?? AppContext.BaseDirectory; }
        }

        static string Folder(string variable, string name)
        {
            string path = Environment.GetEnvironmentVariable(variable);
            if (string.IsNullOrEmpty(path)) path = Path.Combine(Root, name);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>UNITY_PERSISTENT_DATA_PATH, else PersistentData under UNITY_DATA_ROOT or the program's folder.</summary>
        public static string persistentDataPath { get { return Folder("UNITY_PERSISTENT_DATA_PATH", "PersistentData"); } }

        /// <summary>UNITY_TEMPORARY_CACHE_PATH, else TemporaryCache under UNITY_DATA_ROOT or the program's folder.</summary>
        public static string temporaryCachePath { get { return Folder("UNITY_TEMPORARY_CACHE_PATH", "TemporaryCache"); } }

        /// <summary>UNITY_STREAMING_ASSETS_PATH, else StreamingAssets under UNITY_DATA_ROOT or the program's folder.</summary>
        public static string streamingAssetsPath { get { return Folder("UNITY_STREAMING_ASSETS_PATH", "StreamingAssets"); } }

        public static string dataPath { get { return Folder("UNITY_DATA_PATH", "Data"); } }
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }
}
