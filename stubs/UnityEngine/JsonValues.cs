// Part of the engine stand-in: fills an object's fields (or writable properties) by name from JSON, as Unity fills them from an
// asset file. Values: strings, numbers, booleans, enums by name or number, arrays/lists, nested objects for serializable classes
// and structs (a Vector3 is {"x":..,"y":..,"z":..}, a Color {"r":..,"g":..,"b":..,"a":..}); an engine object is named by a string
// that the caller resolves (a path in a prefab, a Resources path in a settings asset), or by {"resource": "<Resources path>"}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class JsonValues
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static JsonDocument Parse(string text)
        {
            return JsonDocument.Parse(text, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
        }

        /// <summary>Sets every member named in the JSON object; returns the names set.</summary>
        internal static HashSet<string> Fill(object target, JsonElement obj, Func<string, Type, Object> resolve)
        {
            var names = new HashSet<string>();
            if (obj.ValueKind != JsonValueKind.Object) return names;
            foreach (var p in obj.EnumerateObject())
                if (Set(target, p.Name, p.Value, resolve)) names.Add(p.Name);
            return names;
        }

        internal static bool Set(object target, string name, JsonElement value, Func<string, Type, Object> resolve)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Flags);
                if (f != null && !f.IsStatic && !f.IsLiteral)
                {
                    f.SetValue(target, Convert(value, f.FieldType, resolve));
                    return true;
                }
                var p = t.GetProperty(name, Flags);
                if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
                {
                    p.SetValue(target, Convert(value, p.PropertyType, resolve));
                    return true;
                }
            }
            Debug.LogWarning("Asset file: " + target.GetType().Name + " has no member '" + name + "'");
            return false;
        }

        internal static object Convert(JsonElement e, Type t, Func<string, Type, Object> resolve)
        {
            if (e.ValueKind == JsonValueKind.Null || e.ValueKind == JsonValueKind.Undefined)
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(object)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t.IsEnum)
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.String ? bool.Parse(e.GetString()) : e.GetBoolean();
            if (t.IsPrimitive || t == typeof(decimal))
            {
                string s = e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
                if (t == typeof(char)) return s.Length > 0 ? s[0] : '\0';
                decimal exact;
                if (decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out exact))
                    return System.Convert.ChangeType(exact, t, CultureInfo.InvariantCulture);
                return System.Convert.ChangeType(double.Parse(s, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (e.ValueKind == JsonValueKind.Object)
                {
                    JsonElement res;
                    if (e.TryGetProperty("resource", out res)) return Resources.Load(res.GetString(), t);
                    return null;
                }
                return resolve == null ? null : resolve(e.GetString(), t);
            }
            if (t.IsArray)
            {
                Type el = t.GetElementType();
                var items = new List<object>();
                foreach (var item in e.EnumerateArray()) items.Add(Convert(item, el, resolve));
                var a = Array.CreateInstance(el, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            if (Serialization.IsList(t))
            {
                Type el = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in e.EnumerateArray()) list.Add(Convert(item, el, resolve));
                return list;
            }
            if (e.ValueKind == JsonValueKind.Object)
            {
                object made = t.IsValueType ? Activator.CreateInstance(t) : Serialization.NewSerializable(t);
                foreach (var p in e.EnumerateObject()) Set(made, p.Name, p.Value, resolve);
                return made;
            }
            throw new FormatException("Asset file: can't read " + e.GetRawText() + " as " + t.Name);
        }
    }
}
