// Where the stand-in finds the game's asset files: the folders named Resources in the game's tree.
// The tree is the folder named by UNITY_GAME_TREE, else the first folder above the program that holds src/.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    internal static class GameTree
    {
        static List<string> resourceFolders;
        static string scannedRoot;

        internal static string Root
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_GAME_TREE");
                if (!string.IsNullOrEmpty(env)) return env;
                for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "src"))) return d.FullName;
                return null;
            }
        }

        internal static List<string> ResourceFolders
        {
            get
            {
                string root = Root;
                if (resourceFolders != null && root == scannedRoot) return resourceFolders;
                scannedRoot = root;
                var list = new List<string>();
                if (root != null && Directory.Exists(root)) Collect(new DirectoryInfo(root), list);
                list.Sort(StringComparer.Ordinal);
                return resourceFolders = list;
            }
        }

        static void Collect(DirectoryInfo dir, List<string> list)
        {
            DirectoryInfo[] subs;
            try { subs = dir.GetDirectories(); } catch (IOException) { return; } catch (UnauthorizedAccessException) { return; }
            foreach (var sub in subs)
            {
                if (sub.Name == "bin" || sub.Name == "obj" || sub.Name.StartsWith(".")) continue;
                if (sub.Name == "Resources") list.Add(sub.FullName);
                Collect(sub, list);
            }
        }

        /// <summary>The file &lt;path&gt;&lt;ext&gt; under a Resources folder, the first of the extensions that exists, or null.</summary>
        internal static string Find(string path, params string[] extensions)
        {
            foreach (var ext in extensions)
                foreach (var folder in ResourceFolders)
                {
                    string f = Path.Combine(folder, path + ext);
                    if (File.Exists(f)) return f;
                }
            return null;
        }
    }
}
