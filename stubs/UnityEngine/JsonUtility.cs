// Stands in for UnityEngine.JsonUtility: an object's serialized fields (public or [SerializeField]) to and from JSON.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (var f in Serialization.SerializedFields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t)
        {
            if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v == null ? 0 : ((Object)v).GetInstanceID());
                w.WriteEndObject();
                return;
            }
            if (v == null)
            {
                if (t == typeof(string)) w.WriteStringValue("");
                else if (t.IsArray || Serialization.IsList(t)) { w.WriteStartArray(); w.WriteEndArray(); }
                else { w.WriteStartObject(); w.WriteEndObject(); }
                return;
            }
            if (v is string) w.WriteStringValue((string)v);
            else if (v is bool) w.WriteBooleanValue((bool)v);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (v is float) w.WriteNumberValue((float)v);
            else if (v is double) w.WriteNumberValue((double)v);
            else if (t.IsPrimitive || v is decimal) w.WriteRawValue(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
            else if (v is IList)
            {
                Type el = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                foreach (var item in (IList)v) WriteValue(w, item, el);
                w.WriteEndArray();
            }
            else if (t.Assembly == typeof(Object).Assembly && t.IsValueType)
            {
                w.WriteStartObject();
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(v), f.FieldType);
                }
                w.WriteEndObject();
            }
            else WriteObject(w, v);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            object obj = type.IsValueType ? Activator.CreateInstance(type) : Serialization.NewSerializable(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        /// <summary>
        /// Unity fills only serialized fields and passes over unknown names silently. This stub
        /// instead sets any instance field or writable property with a matching name, private and
        /// unserialized ones included, through JsonValues. It logs a warning for each name it can't
        /// place.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (var doc = JsonValues.Parse(json))
                JsonValues.Fill(objectToOverwrite, doc.RootElement, null);
        }
    }
}
