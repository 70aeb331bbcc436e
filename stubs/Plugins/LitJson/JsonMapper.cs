// Replaces LitJson for this game: JsonMapper reads JSON onto classes (public fields and properties, nested
// classes, arrays, List<T>, Dictionary<string, T>, enums, numbers, strings, booleans, null) and writes them back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace LitJson
{
	public static class JsonMapper
	{
		static readonly JsonDocumentOptions ReadOptions = new JsonDocumentOptions
		{
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip
		};

		/// <summary>Reads JSON text into a JsonData tree.</summary>
		public static JsonData ToObject(string json)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json, ReadOptions))
				{
					return FromElement(doc.RootElement);
				}
			}
			catch (System.Text.Json.JsonException ex)
			{
				throw new JsonException("Invalid JSON text: " + ex.Message, ex);
			}
		}

		/// <summary>Reads JSON text onto a new T.</summary>
		public static T ToObject<T>(string json)
		{
			return (T)Bind(ToObject(json), typeof(T));
		}

		/// <summary>Writes an object (or JsonData) as JSON text.</summary>
		public static string ToJson(object obj)
		{
			var sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static JsonData FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
				{
					var d = new JsonData();
					d.SetJsonType(JsonType.Object);
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = FromElement(p.Value);
					return d;
				}
				case JsonValueKind.Array:
				{
					var d = new JsonData();
					d.SetJsonType(JsonType.Array);
					foreach (JsonElement item in e.EnumerateArray()) d.Add(FromElement(item));
					return d;
				}
				case JsonValueKind.String: return new JsonData(e.GetString());
				case JsonValueKind.True: return new JsonData(true);
				case JsonValueKind.False: return new JsonData(false);
				case JsonValueKind.Number:
				{
					int i;
					long l;
					if (e.TryGetInt32(out i)) return new JsonData(i);
					if (e.TryGetInt64(out l)) return new JsonData(l);
					return new JsonData(e.GetDouble());
				}
				default: return null;
			}
		}

		// ---- JSON tree onto a type ----

		static object Bind(JsonData data, Type type)
		{
			Type underlying = Nullable.GetUnderlyingType(type);
			if (data == null || data.GetJsonType() == JsonType.None)
				return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
			if (underlying != null) type = underlying;

			if (type == typeof(JsonData)) return data;
			if (type == typeof(object)) return data;

			if (data.IsObject) return BindObject(data, type);
			if (data.IsArray) return BindArray(data, type);
			return BindScalar(data, type);
		}

		/// <summary>
		/// This stub converts any scalar it can: a JSON string "12" into an int field gives 12, ""
		/// into a primitive gives 0, "1" into a bool gives true, and an enum is read by name
		/// ignoring case or by number. LitJson throws a JsonException when the JSON value's type
		/// does not fit the member and no importer covers it.
		/// </summary>
		static object BindScalar(JsonData data, Type type)
		{
			object v = data.Value;
			if (type == typeof(string))
				return v is bool ? ((bool)v ? "true" : "false") : Convert.ToString(v, CultureInfo.InvariantCulture);
			if (type.IsEnum)
			{
				if (v is string) return Enum.Parse(type, (string)v, true);
				return Enum.ToObject(type, Convert.ToInt64(v, CultureInfo.InvariantCulture));
			}
			if (type == typeof(bool))
			{
				if (v is string)
				{
					string s = ((string)v).Trim();
					if (s == "1") return true;
					if (s == "0" || s.Length == 0) return false;
				}
				return Convert.ToBoolean(v, CultureInfo.InvariantCulture);
			}
			if (type == typeof(DateTime))
				return Convert.ToDateTime(v, CultureInfo.InvariantCulture);
			if (v is string && ((string)v).Length == 0 && type.IsPrimitive)
				return Activator.CreateInstance(type);
			try
			{
				return Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				throw new JsonException("Can't assign value '" + v + "' to type " + type, ex);
			}
		}

		static object BindArray(JsonData data, Type type)
		{
			IList<JsonData> items = data.Items;
			if (type.IsArray)
			{
				Type elem = type.GetElementType();
				Array arr = Array.CreateInstance(elem, items.Count);
				for (int i = 0; i < items.Count; i++) arr.SetValue(Bind(items[i], elem), i);
				return arr;
			}
			Type elemType = ElementType(type);
			if (elemType == null) throw new JsonException("Type " + type + " can't hold a JSON array");
			if (type.IsInterface) type = typeof(List<>).MakeGenericType(elemType);
			object list = Activator.CreateInstance(type, true);
			var ilist = list as IList;
			MethodInfo add = ilist == null ? type.GetMethod("Add", new[] { elemType }) : null;
			foreach (JsonData item in items)
			{
				object v = Bind(item, elemType);
				if (ilist != null) ilist.Add(v);
				else add.Invoke(list, new[] { v });
			}
			return list;
		}

		static Type ElementType(Type type)
		{
			if (type.IsGenericType)
			{
				Type[] args = type.GetGenericArguments();
				if (args.Length == 1) return args[0];
			}
			foreach (Type i in type.GetInterfaces())
				if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>)) return i.GetGenericArguments()[0];
			return typeof(IList).IsAssignableFrom(type) ? typeof(object) : null;
		}

		static object BindObject(JsonData data, Type type)
		{
			Type dictInterface = DictionaryInterface(type);
			if (dictInterface != null || typeof(IDictionary).IsAssignableFrom(type))
			{
				Type keyType = dictInterface != null ? dictInterface.GetGenericArguments()[0] : typeof(string);
				Type valueType = dictInterface != null ? dictInterface.GetGenericArguments()[1] : typeof(object);
				if (type.IsInterface) type = typeof(Dictionary<,>).MakeGenericType(keyType, valueType);
				var dict = (IDictionary)Activator.CreateInstance(type, true);
				foreach (KeyValuePair<string, JsonData> m in data.Members)
				{
					// Keys of other types are converted from the member name, so "3" becomes int
					// 3. LitJson adds the name as a string key, which a Dictionary<int, T>
					// refuses.
					object key = keyType == typeof(string) ? m.Key : BindScalar(new JsonData(m.Key), keyType);
					dict[key] = Bind(m.Value, valueType);
				}
				return dict;
			}

			object obj = Activator.CreateInstance(type, true);
			foreach (KeyValuePair<string, JsonData> m in data.Members)
			{
				FieldInfo f = type.GetField(m.Key, BindingFlags.Public | BindingFlags.Instance);
				if (f != null && !f.IsInitOnly)
				{
					f.SetValue(obj, Bind(m.Value, f.FieldType));
					continue;
				}
				PropertyInfo p = type.GetProperty(m.Key, BindingFlags.Public | BindingFlags.Instance);
				if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetSetMethod() != null)
					p.SetValue(obj, Bind(m.Value, p.PropertyType), null);
			}
			return obj;
		}

		static Type DictionaryInterface(Type type)
		{
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>)) return type;
			foreach (Type i in type.GetInterfaces())
				if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>)) return i;
			return null;
		}

		// ---- object to JSON text ----

		static void Write(StringBuilder sb, object value)
		{
			if (value == null) { sb.Append("null"); return; }
			var data = value as JsonData;
			if (data != null) { WriteData(sb, data); return; }
			if (value is string) { WriteString(sb, (string)value); return; }
			if (value is bool) { sb.Append((bool)value ? "true" : "false"); return; }
			if (value is char || value is DateTime) { WriteString(sb, Convert.ToString(value, CultureInfo.InvariantCulture)); return; }
			if (value is Enum) { sb.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture)); return; }
			if (value is float) { sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture)); return; }
			// A whole double such as 1.0 is written as "1" here, which ToObject reads back as an
			// Int. LitJson appends ".0" to such numbers, so they read back as a Double.
			if (value is double) { sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture)); return; }
			if (value.GetType().IsPrimitive || value is decimal)
			{
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
				return;
			}
			var dict = value as IDictionary;
			if (dict != null)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry e in dict)
				{
					if (!first) sb.Append(',');
					first = false;
					WriteString(sb, Convert.ToString(e.Key, CultureInfo.InvariantCulture));
					sb.Append(':');
					Write(sb, e.Value);
				}
				sb.Append('}');
				return;
			}
			var list = value as IEnumerable;
			if (list != null)
			{
				sb.Append('[');
				bool first = true;
				foreach (object item in list)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(sb, item);
				}
				sb.Append(']');
				return;
			}
			sb.Append('{');
			bool firstMember = true;
			Type type = value.GetType();
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				WriteMember(sb, f.Name, f.GetValue(value), ref firstMember);
			}
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!p.CanRead || p.GetIndexParameters().Length != 0) continue;
				WriteMember(sb, p.Name, p.GetValue(value, null), ref firstMember);
			}
			sb.Append('}');
		}

		static void WriteMember(StringBuilder sb, string name, object value, ref bool first)
		{
			if (!first) sb.Append(',');
			first = false;
			WriteString(sb, name);
			sb.Append(':');
			Write(sb, value);
		}

		static void WriteData(StringBuilder sb, JsonData data)
		{
			switch (data.GetJsonType())
			{
				case JsonType.Object:
				{
					sb.Append('{');
					bool first = true;
					foreach (KeyValuePair<string, JsonData> m in data.Members) WriteMember(sb, m.Key, m.Value, ref first);
					sb.Append('}');
					return;
				}
				case JsonType.Array:
				{
					sb.Append('[');
					bool first = true;
					foreach (JsonData item in data.Items)
					{
						if (!first) sb.Append(',');
						first = false;
						Write(sb, item);
					}
					sb.Append(']');
					return;
				}
				case JsonType.None: sb.Append("null"); return;
				default: Write(sb, data.Value); return;
			}
		}

		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}
}
