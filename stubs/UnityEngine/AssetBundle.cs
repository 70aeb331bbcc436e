// Stands in for UnityEngine.AssetBundle: the bundle's bytes are kept, and its assets are the stand-in's Resources assets
// of the same name (its manifest is an empty one), so that the game's loaders run as with a real bundle.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        byte[] data;
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();

        internal static AssetBundle FromBytes(string source, byte[] bytes)
        {
            var b = new AssetBundle { data = bytes ?? new byte[0] };
            b.name = Path.GetFileName((source ?? "").Split('?')[0]);
            loaded.Add(b);
            return b;
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? FromBytes(path, File.ReadAllBytes(path)) : null;
        }

        public static AssetBundle LoadFromMemory(byte[] binary) { return FromBytes("memory", binary); }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest { bundle = LoadFromFile(path) }; }
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest { bundle = LoadFromMemory(binary) }; }

        public static AssetBundle[] GetAllLoadedAssetBundles() { return loaded.ToArray(); }

        public bool isStreamedSceneAssetBundle { get { return false; } }

        /// <summary>
        /// True for any name, and GetAllAssetNames gives none, where Unity reports what the bundle
        /// actually holds.
        /// </summary>
        public bool Contains(string name) { return true; }

        public string[] GetAllAssetNames() { return new string[0]; }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        public Object LoadAsset(string name, Type type)
        {
            if (type == typeof(AssetBundleManifest)) return new AssetBundleManifest { name = name };
            if (name != null && Path.HasExtension(name)) name = name.Substring(0, name.Length - Path.GetExtension(name).Length);
            return Resources.Load(name, type);
        }

        public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) { return LoadAssetAsync(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { loaded = LoadAsset(name, type) }; }

        /// <summary>
        /// The argument is ignored, so assets already loaded stay, where Unity given true destroys
        /// them too.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            DestroyImmediate(this);
        }
    }
}
