// Replaces LitJson for this game: JsonData, a JSON value (object, array, string, number, boolean or null) as a tree.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LitJson
{
	public class JsonData
	{
		JsonType _type;
		object _value;
		Dictionary<string, JsonData> _object;
		List<JsonData> _array;

		public JsonData() { }
		public JsonData(bool value) { _type = JsonType.Boolean; _value = value; }
		public JsonData(int value) { _type = JsonType.Int; _value = value; }
		public JsonData(long value) { _type = JsonType.Long; _value = value; }
		public JsonData(double value) { _type = JsonType.Double; _value = value; }
		public JsonData(string value) { _type = JsonType.String; _value = value; }

		public bool IsObject { get { return _type == JsonType.Object; } }
		public bool IsArray { get { return _type == JsonType.Array; } }
		public bool IsString { get { return _type == JsonType.String; } }

		public JsonType GetJsonType() { return _type; }

		/// <summary>Makes this value an empty object or array (as LitJson does before the first member is set or added).</summary>
		public void SetJsonType(JsonType type)
		{
			_type = type;
			_value = null;
			_object = type == JsonType.Object ? new Dictionary<string, JsonData>() : null;
			_array = type == JsonType.Array ? new List<JsonData>() : null;
		}

		public int Count
		{
			get
			{
				if (_type == JsonType.Object) return _object.Count;
				if (_type == JsonType.Array) return _array.Count;
				throw new InvalidOperationException("JsonData is neither an object nor an array");
			}
		}

		public ICollection<string> Keys
		{
			get { AsObject(); return _object.Keys; }
		}

		public JsonData this[string key]
		{
			get { AsObject(); return _object[key]; }
			set { AsObject(); _object[key] = value; }
		}

		public JsonData this[int index]
		{
			get
			{
				if (_type == JsonType.Object) return new List<JsonData>(_object.Values)[index];
				AsArray();
				return _array[index];
			}
			set { AsArray(); _array[index] = value; }
		}

		public int Add(JsonData value)
		{
			AsArray();
			_array.Add(value);
			return _array.Count - 1;
		}

		internal IEnumerable<KeyValuePair<string, JsonData>> Members { get { AsObject(); return _object; } }
		internal IList<JsonData> Items { get { AsArray(); return _array; } }
		internal object Value { get { return _value; } }

		void AsObject()
		{
			if (_type == JsonType.None) SetJsonType(JsonType.Object);
			if (_type != JsonType.Object) throw new InvalidOperationException("JsonData is not an object");
		}

		void AsArray()
		{
			if (_type == JsonType.None) SetJsonType(JsonType.Array);
			if (_type != JsonType.Array) throw new InvalidOperationException("JsonData is not an array");
		}

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}

		public override string ToString()
		{
			switch (_type)
			{
				case JsonType.Object: return "JsonData object";
				case JsonType.Array: return "JsonData array";
				// An empty JsonData prints as an empty string in this stub, where LitJson prints
				// "Uninitialized JsonData".
				case JsonType.None: return string.Empty;
				case JsonType.Boolean: return (bool)_value ? "True" : "False";
				default: return Convert.ToString(_value, CultureInfo.InvariantCulture);
			}
		}

		public static implicit operator JsonData(bool value) { return new JsonData(value); }
		public static implicit operator JsonData(int value) { return new JsonData(value); }
		public static implicit operator JsonData(long value) { return new JsonData(value); }
		public static implicit operator JsonData(double value) { return new JsonData(value); }
		public static implicit operator JsonData(string value) { return new JsonData(value); }

		/// <summary>
		/// These casts convert any scalar through Convert, so a string "5" casts to int 5 and a
		/// double 2.5 to int 2 (round half to even). LitJson throws InvalidCastException unless the
		/// value is held as that type. A null JsonData cast to string gives null here instead of
		/// throwing.
		/// </summary>
		public static explicit operator bool(JsonData data) { return Convert.ToBoolean(data.Scalar(), CultureInfo.InvariantCulture); }
		public static explicit operator int(JsonData data) { return Convert.ToInt32(data.Scalar(), CultureInfo.InvariantCulture); }
		public static explicit operator long(JsonData data) { return Convert.ToInt64(data.Scalar(), CultureInfo.InvariantCulture); }
		public static explicit operator double(JsonData data) { return Convert.ToDouble(data.Scalar(), CultureInfo.InvariantCulture); }
		public static explicit operator string(JsonData data) { return data == null ? null : Convert.ToString(data.Scalar(), CultureInfo.InvariantCulture); }

		object Scalar()
		{
			if (_type == JsonType.Object || _type == JsonType.Array || _type == JsonType.None)
				throw new InvalidCastException("JsonData holds no single value");
			return _value;
		}
	}
}
