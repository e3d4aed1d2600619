// Stands in for Sfs2X.Entities.Data.SFSObject of the SmartFoxServer 2X client: typed key-value object with plain JSON in and out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Sfs2X.Entities.Data
{
	public class SFSObject : ISFSObject
	{
		private readonly Dictionary<string, object> _data = new Dictionary<string, object>();

		/// <summary>
		/// Reads a JSON object. Numbers come in as long (whole) or double; nested objects and arrays
		/// become SFSObject and SFSArray.
		/// </summary>
		public static ISFSObject NewFromJsonData(string jsonStr)
		{
			using (JsonDocument doc = JsonDocument.Parse(jsonStr))
			{
				return (ISFSObject)ReadValue(doc.RootElement);
			}
		}

		public bool ContainsKey(string key) { return _data.ContainsKey(key); }
		public bool IsNull(string key) { object v; return !_data.TryGetValue(key, out v) || v == null; }
		public string[] GetKeys() { return new List<string>(_data.Keys).ToArray(); }

		public void PutNull(string key) { _data[key] = null; }
		public void PutInt(string key, int val) { _data[key] = val; }
		public void PutLong(string key, long val) { _data[key] = val; }
		public void PutFloat(string key, float val) { _data[key] = val; }
		public void PutBool(string key, bool val) { _data[key] = val; }
		public void PutUtfString(string key, string val) { _data[key] = val; }
		public void PutSFSObject(string key, ISFSObject val) { _data[key] = val; }
		public void PutSFSArray(string key, ISFSArray val) { _data[key] = val; }
		public void PutIntArray(string key, int[] val) { _data[key] = val; }
		public void PutLongArray(string key, long[] val) { _data[key] = val; }
		public void PutFloatArray(string key, float[] val) { _data[key] = val; }
		public void PutUtfStringArray(string key, string[] val) { _data[key] = val; }

		private object Get(string key)
		{
			object v;
			_data.TryGetValue(key, out v);
			return v;
		}

		public int GetInt(string key) { return ToInt(Get(key)); }
		public long GetLong(string key) { return ToLong(Get(key)); }
		public float GetFloat(string key) { return (float)ToDouble(Get(key)); }
		public bool GetBool(string key) { return ToBool(Get(key)); }
		public string GetUtfString(string key) { return Get(key) as string; }
		public ISFSObject GetSFSObject(string key) { return Get(key) as ISFSObject; }
		public ISFSArray GetSFSArray(string key) { return Get(key) as ISFSArray; }
		public int[] GetIntArray(string key) { return ToArray<int>(Get(key), ToInt); }
		public long[] GetLongArray(string key) { return ToArray<long>(Get(key), ToLong); }
		public float[] GetFloatArray(string key) { return ToArray<float>(Get(key), v => (float)ToDouble(v)); }
		public string[] GetUtfStringArray(string key) { return ToArray<string>(Get(key), v => v as string); }

		public string ToJson()
		{
			return WriteJson(this);
		}

		// Numbers are kept as put (or as long/double when read from JSON) and converted on the way out.
		internal static int ToInt(object v) { return v == null ? 0 : Convert.ToInt32(v, CultureInfo.InvariantCulture); }
		internal static long ToLong(object v) { return v == null ? 0 : Convert.ToInt64(v, CultureInfo.InvariantCulture); }
		internal static double ToDouble(object v) { return v == null ? 0 : Convert.ToDouble(v, CultureInfo.InvariantCulture); }
		internal static bool ToBool(object v) { return v != null && Convert.ToBoolean(v, CultureInfo.InvariantCulture); }

		// A typed array as put, or an SFSArray read from JSON whose elements are converted one by one.
		private static T[] ToArray<T>(object v, Func<object, T> conv)
		{
			if (v == null)
				return null;
			if (v is T[])
				return (T[])v;
			IList list = v is SFSArray ? ((SFSArray)v)._items : v as IList;
			if (list == null)
				return null;
			T[] res = new T[list.Count];
			for (int i = 0; i < list.Count; i++)
				res[i] = conv(list[i]);
			return res;
		}

		internal static string WriteJson(object root)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				{
					WriteValue(w, root);
				}
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		private static void WriteValue(Utf8JsonWriter w, object v)
		{
			if (v == null) w.WriteNullValue();
			else if (v is string) w.WriteStringValue((string)v);
			else if (v is bool) w.WriteBooleanValue((bool)v);
			else if (v is int) w.WriteNumberValue((int)v);
			else if (v is long) w.WriteNumberValue((long)v);
			else if (v is float) w.WriteNumberValue((float)v);
			else if (v is double) w.WriteNumberValue((double)v);
			else if (v is SFSObject)
			{
				w.WriteStartObject();
				foreach (KeyValuePair<string, object> kv in ((SFSObject)v)._data)
				{
					w.WritePropertyName(kv.Key);
					WriteValue(w, kv.Value);
				}
				w.WriteEndObject();
			}
			else if (v is SFSArray) WriteList(w, ((SFSArray)v)._items);
			else if (v is IList) WriteList(w, (IList)v);
			else w.WriteStringValue(Convert.ToString(v, CultureInfo.InvariantCulture));
		}

		private static void WriteList(Utf8JsonWriter w, IList list)
		{
			w.WriteStartArray();
			foreach (object o in list)
				WriteValue(w, o);
			w.WriteEndArray();
		}

		private static object ReadValue(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					SFSObject obj = new SFSObject();
					foreach (JsonProperty p in e.EnumerateObject())
						obj._data[p.Name] = ReadValue(p.Value);
					return obj;
				case JsonValueKind.Array:
					SFSArray arr = new SFSArray();
					foreach (JsonElement item in e.EnumerateArray())
						arr._items.Add(ReadValue(item));
					return arr;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l))
						return l;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
