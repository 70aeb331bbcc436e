// Stands in for UnityEngine.Resources: loads assets by path from the folders named Resources in the game's tree.
// Settings (ScriptableObject) from <path>.json, fields filled by name; text (TextAsset) from <path>.txt, .json or .bytes;
// images from <path>.png or .jpg; an animator controller's clip events from <path>.json (see RuntimeAnimatorController);
// a GameObject from <path>.json describing it, else a blank prefab (see Prefabs); any other asset (art, clips, materials)
// is an empty object of its type. The same path gives the same object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] TextFiles = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".yaml" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            Type type = systemTypeInstance ?? typeof(Object);
            if (type == typeof(Object)) type = Guess(path);
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = (GameObject)Cached(path, typeof(GameObject), type);
                if (go == null) return null;
                // A prefab that lacks the component gets it added here, whereas Unity's
                // Resources.Load returns null when the loaded prefab does not have that component.
                return go.GetComponent(type) ?? go.AddComponent(type);
            }
            return Cached(path, type, null);
        }

        static Object Cached(string path, Type type, Type component)
        {
            string key = type.FullName + "|" + path;
            Object found;
            if (cache.TryGetValue(key, out found) && found != null) return found;
            found = Make(path, type, component);
            if (found != null) cache[key] = found;
            return found;
        }

        static string FileName(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }

        // what a plain Load(path) finds: by the file there, else by the class named like it
        static Type Guess(string path)
        {
            string json = GameTree.Find(path, ".json");
            if (json != null)
            {
                using (var doc = JsonValues.Parse(File.ReadAllText(json)))
                {
                    if (doc.RootElement.ValueKind == JsonValueKind.Object
                        && (doc.RootElement.TryGetProperty("components", out _) || doc.RootElement.TryGetProperty("children", out _)))
                        return typeof(GameObject);
                }
                return Types.Find(FileName(path), typeof(ScriptableObject)) ?? typeof(TextAsset);
            }
            if (GameTree.Find(path, TextFiles) != null) return typeof(TextAsset);
            if (GameTree.Find(path, ".png", ".jpg") != null) return typeof(Texture2D);
            // Even with no file at the path, this still names a type, so Make builds a blank
            // object of it. Unity's Resources.Load returns null when no asset exists at the path.
            return Types.Find(FileName(path), typeof(ScriptableObject)) ?? typeof(GameObject);
        }

        static Object Make(string path, Type type, Type component)
        {
            string name = FileName(path);
            Object made;
            if (type == typeof(GameObject))
            {
                string json = GameTree.Find(path, ".json");
                if (json != null)
                    using (var doc = JsonValues.Parse(File.ReadAllText(json))) made = Prefabs.Described(name, doc.RootElement);
                else
                    made = Prefabs.Blank(name, Types.Find(name, typeof(MonoBehaviour)), component);
            }
            else if (type == typeof(TextAsset))
            {
                string file = GameTree.Find(path, TextFiles);
                made = new TextAsset(file == null ? new byte[0] : File.ReadAllBytes(file)); // none: a blank placeholder
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = (ScriptableObject)Activator.CreateInstance(type, true);
                string json = GameTree.Find(path, ".json");
                if (json != null)
                    using (var doc = JsonValues.Parse(File.ReadAllText(json)))
                        JsonValues.Fill(so, doc.RootElement, (p, t) => Load(p, t));
                Serialization.CopyFields(so, so, null); // what the file leaves out is empty, not null, as Unity loads it
                so.name = name;
                so.Wake();
                made = so;
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite))
            {
                var tex = new Texture2D(2, 2);
                string file = GameTree.Find(path, ".png", ".jpg");
                if (file != null) tex.LoadImage(File.ReadAllBytes(file));
                tex.name = name;
                made = type == typeof(Sprite) ? (Object)Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
            }
            else if (type == typeof(RuntimeAnimatorController))
            {
                var controller = new RuntimeAnimatorController();
                string json = GameTree.Find(path, ".json");
                JsonElement states, entry, transitions;
                if (json != null)
                    using (var doc = JsonValues.Parse(File.ReadAllText(json)))
                    {
                        if (doc.RootElement.TryGetProperty("states", out states))
                            foreach (var state in states.EnumerateObject())
                            {
                                var list = controller.events[Animator.StringToHash(state.Name)] = new List<AnimationEvent>();
                                foreach (var e in state.Value.EnumerateArray())
                                    list.Add(JsonSerializer.Deserialize<AnimationEvent>(e.GetRawText()));
                            }
                        if (doc.RootElement.TryGetProperty("default", out entry)) controller.defaultState = entry.GetString();
                        if (doc.RootElement.TryGetProperty("transitions", out transitions))
                            foreach (var t in transitions.EnumerateObject()) controller.transitions[Animator.StringToHash(t.Name)] = t.Value.GetString();
                    }
                made = controller;
            }
            else if (type == typeof(Material)) made = new Material(Shader.Find("Standard"));
            else if (type == typeof(Shader)) made = Shader.Find(name);
            else if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) made = (Object)Activator.CreateInstance(type);
            else return null;
            made.name = name;
            return made;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        /// <summary>
        /// The asset is loaded at once, before the request is returned, whereas Unity loads it in
        /// the background and fills asset only when the operation is done.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { loaded = Load(path, type) }; }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (var o in LoadAll(path, typeof(T))) if (o is T) list.Add((T)o);
            return list.ToArray();
        }

        /// <summary>Every asset in the folder path (and below) of the Resources folders.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            var seen = new SortedSet<string>(StringComparer.Ordinal);
            foreach (var folder in GameTree.ResourceFolders)
            {
                string dir = Path.Combine(folder, path);
                // Only folders are read, so a path naming a single asset gives an empty array
                // here, whereas Unity's LoadAll returns that asset.
                if (!Directory.Exists(dir)) continue;
                foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                {
                    if (f.EndsWith(".cs") || f.EndsWith(".meta")) continue;
                    string rel = Path.GetRelativePath(folder, f).Replace('\\', '/');
                    seen.Add(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length));
                }
            }
            var list = new List<Object>();
            foreach (var p in seen)
            {
                // Loading with the asked type makes a blank object of that type for a file of
                // another kind: a text file asked for as Texture2D gives an empty 2x2 texture.
                // Unity returns only assets of the asked type.
                var o = Load(p, systemTypeInstance);
                if (o != null) list.Add(o);
            }
            return list.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        public static void UnloadAsset(Object assetToUnload) { }
    }
}
