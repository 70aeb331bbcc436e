// Stands in for Unity's serializer, as far as the stand-in needs it: which fields an object carries into a clone
// (Object.Instantiate) and how a value is copied with references into the original pointing into the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static readonly Assembly engine = typeof(Object).Assembly;

        // The game's own classes (Assembly-CSharp) carry what Unity serializes: public or [SerializeField] fields.
        // The engine's and plug-ins' stand-ins keep their state in plain fields and properties, so all their fields of a type
        // Unity can serialize are carried, private ones too (not runtime objects such as subjects, which a clone must not share).
        internal static bool IsGameType(Type t) { return t.Assembly.GetName().Name == "Assembly-CSharp"; }

        static bool IsBookkeeping(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(object) || t == typeof(ValueType);
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!IsSerializableType(f.FieldType, false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        /// <summary>Whether Unity's serializer writes a field of this type.</summary>
        internal static bool IsSerializableType(Type t, bool inCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return !inCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), true);
            if (IsList(t)) return !inCollection && IsSerializableType(t.GetGenericArguments()[0], true);
            if (t.IsValueType) return t.Assembly == engine || (!t.IsGenericType && t.IsSerializable);
            return IsSerializableClass(t);
        }

        internal static object NewSerializable(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>The fields that a clone of an object of this type carries over.</summary>
        internal static List<FieldInfo> CarriedFields(Type type)
        {
            List<FieldInfo> list;
            if (fieldCache.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (var t = type; t != null && !IsBookkeeping(t); t = t.BaseType)
            {
                bool game = IsGameType(t);
                foreach (var f in t.GetFields(Instance))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsLiteral) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (game ? IsSerialized(f) : !f.IsNotSerialized && IsSerializableType(f.FieldType, false)) list.Add(f);
                }
            }
            fieldCache[type] = list;
            return list;
        }

        /// <summary>The fields of a game type that Unity's serializer writes (public or [SerializeField]).</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && !IsBookkeeping(t); t = t.BaseType)
                foreach (var f in t.GetFields(Instance))
                    if (IsSerialized(f)) yield return f;
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t != typeof(string)
                && !t.IsArray && !t.IsGenericType && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
        }

        internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        /// <summary>Copies the carried fields of src into dst, references through map.</summary>
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map) { CopyFields(src, dst, map, 0); }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in CarriedFields(src.GetType()))
                f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, IsGameType(f.DeclaringType), depth));
        }

        /// <summary>A copy of a field's value as a clone gets it.</summary>
        internal static object Copy(object value, Type declared, Dictionary<object, object> map, bool byValue, int depth)
        {
            if (value == null)
            {
                // Unity's serializer never leaves these null in a game class
                if (!byValue || depth > 6) return null;
                if (declared == typeof(string)) return "";
                if (declared.IsArray) return Array.CreateInstance(declared.GetElementType(), 0);
                if (IsList(declared)) return Activator.CreateInstance(declared);
                if (IsSerializableClass(declared)) return NewSerializable(declared);
                return null;
            }
            var obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                object mapped;
                return map != null && map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
            if (t.IsArray)
            {
                var a = (Array)value;
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), t.GetElementType(), map, byValue, depth + 1), i);
                return copy;
            }
            if (IsList(t))
            {
                var src = (IList)value;
                var copy = (IList)Activator.CreateInstance(t);
                Type el = t.GetGenericArguments()[0];
                foreach (var item in src) copy.Add(Copy(item, el, map, byValue, depth + 1));
                return copy;
            }
            if (t.IsValueType)
            {
                if (t.Assembly == engine || t.IsGenericType) return value;
                object boxed = RuntimeHelpers.GetObjectValue(value);
                CopyFields(value, boxed, map, depth + 1);
                return boxed;
            }
            // Nested copies are cut off below depth 6 here, where Unity's serializer goes to a
            // depth of 10.
            if (IsSerializableClass(t) && depth <= 6)
            {
                object copy = NewSerializable(t);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }
    }
}
