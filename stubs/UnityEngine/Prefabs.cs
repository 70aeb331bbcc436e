// Part of the engine stand-in: builds the prefabs that Resources.Load hands out, since Unity's prefab files are not to be had.
// A blank prefab carries the game's MonoBehaviour named like the asset, and each of its null serialized fields that holds a
// component or a GameObject gets a child object of its own (named like the field), as a designer would have wired it; not a
// Camera, which the code gives or finds itself (a camera of a blank's own would look at the scene from where the blank lies).
// A described prefab comes from <path>.json under a Resources folder:
//   { "name": "..", "active": true, "tag": "..", "layer": 0, "position": {x,y,z}, "rotation": {x,y,z} (Euler angles), "scale": {x,y,z},
//     "components": [ "UIButton", { "type": "UILabel", "fields": { "text": "OK", "enabled": true, "target": "Path/In/Prefab" } } ],
//     "children": [ { same shape } ] }
// A string given to an engine-object field is a path from the prefab's root ("" is the root itself); the field gets that object,
// or its component of the field's type. Fields the description leaves out are then filled as in a blank prefab.
// Prefabs live under one inactive object kept across scenes, so they never wake up, update or show; Instantiate makes live copies.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Prefabs
    {
        static GameObject holder;

        internal static Transform Holder
        {
            get
            {
                if (holder == null)
                {
                    holder = new GameObject("(prefabs)");
                    holder.SetActive(false);
                    Object.DontDestroyOnLoad(holder);
                }
                return holder.transform;
            }
        }

        static GameObject NewObject(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go;
        }

        internal static GameObject Blank(string name, params Type[] components)
        {
            var go = NewObject(name, Holder);
            foreach (var t in components)
            {
                if (t == null || t.IsAbstract) continue;
                var c = go.GetComponent(t) ?? go.AddComponent(t);
                FillBlanks(c, null, 0);
            }
            return go;
        }

        static bool IsUnityNull(object v) { return v == null || (v is Object && (Object)v == null); }

        static bool Fillable(Type t)
        {
            if (t == typeof(GameObject) || t == typeof(Transform)) return true;
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Camera)
                && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
        }

        /// <summary>Gives each null serialized component/GameObject field of a game component a child object, and the other
        /// null serialized fields the empty value Unity's loader gives them.</summary>
        internal static void FillBlanks(Component c, HashSet<string> leave, int depth)
        {
            if (!Serialization.IsGameType(c.GetType())) return;
            foreach (var f in Serialization.SerializedFields(c.GetType()))
            {
                if (leave != null && leave.Contains(f.Name)) continue;
                object v = f.GetValue(c);
                if (!IsUnityNull(v)) continue;
                Type ft = f.FieldType;
                if (!Fillable(ft))
                {
                    if (v == null) f.SetValue(c, Serialization.Copy(null, ft, null, true, 0));
                    continue;
                }
                if (depth > 3) continue;
                var child = NewObject(f.Name, c.transform);
                if (ft == typeof(GameObject)) { f.SetValue(c, child); continue; }
                if (ft == typeof(Transform)) { f.SetValue(c, child.transform); continue; }
                var added = child.AddComponent(ft);
                f.SetValue(c, added);
                if (ft != c.GetType()) FillBlanks(added, null, depth + 1);
            }
        }

        internal static GameObject Described(string name, JsonElement root)
        {
            var pending = new List<KeyValuePair<Component, JsonElement>>();
            var go = Node(root, Holder, name, pending);
            Func<string, Type, Object> resolve = (path, type) => Find(go, path, type);
            foreach (var kv in pending)
            {
                HashSet<string> set = new HashSet<string>();
                if (kv.Value.ValueKind == JsonValueKind.Object) set = JsonValues.Fill(kv.Key, kv.Value, resolve);
                FillBlanks(kv.Key, set, 0);
            }
            return go;
        }

        static Object Find(GameObject root, string path, Type type)
        {
            Transform t = string.IsNullOrEmpty(path) || path == "." ? root.transform : root.transform.Find(path);
            if (t == null)
            {
                Debug.LogWarning("Prefab " + root.name + ": no object at '" + path + "'");
                return null;
            }
            if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
            if (type == typeof(Transform)) return t;
            if (type == typeof(MonoBehaviour))
            {
                // a script of any type (an event's target): the one added last, the view's own rather than those it requires
                var scripts = t.GetComponents<MonoBehaviour>();
                return scripts.Length == 0 ? null : scripts[scripts.Length - 1];
            }
            return t.GetComponent(type);
        }

        static string Text(JsonElement e, string key, string fallback)
        {
            JsonElement v;
            return e.TryGetProperty(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : fallback;
        }

        static GameObject Node(JsonElement e, Transform parent, string defaultName, List<KeyValuePair<Component, JsonElement>> pending)
        {
            var go = NewObject(Text(e, "name", defaultName), parent);
            JsonElement v;
            if (e.TryGetProperty("active", out v) && v.ValueKind == JsonValueKind.False) go.SetActive(false);
            if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
            if (e.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)JsonValues.Convert(v, typeof(Vector3), null);
            if (e.TryGetProperty("rotation", out v)) go.transform.localEulerAngles = (Vector3)JsonValues.Convert(v, typeof(Vector3), null);
            if (e.TryGetProperty("scale", out v)) go.transform.localScale = (Vector3)JsonValues.Convert(v, typeof(Vector3), null);
            var claimed = new HashSet<object>(ReferenceEqualityComparer.Instance);
            if (e.TryGetProperty("components", out v))
                foreach (var ce in v.EnumerateArray())
                {
                    string typeName = ce.ValueKind == JsonValueKind.String ? ce.GetString() : Text(ce, "type", null);
                    Type t = Types.Find(typeName, typeof(Component));
                    if (t == null)
                    {
                        Debug.LogWarning("Prefab " + go.name + ": no component class '" + typeName + "'");
                        continue;
                    }
                    // reuse one that [RequireComponent] has already added, else add one
                    Component c = null;
                    foreach (var have in go.GetComponents(t)) if (!claimed.Contains(have)) { c = have; break; }
                    if (c == null) c = go.AddComponent(t);
                    claimed.Add(c);
                    JsonElement fields = default(JsonElement);
                    if (ce.ValueKind == JsonValueKind.Object) ce.TryGetProperty("fields", out fields);
                    pending.Add(new KeyValuePair<Component, JsonElement>(c, fields));
                }
            if (e.TryGetProperty("children", out v))
                foreach (var child in v.EnumerateArray()) Node(child, go.transform, "GameObject", pending);
            return go;
        }
    }
}
