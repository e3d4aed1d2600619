// Stands in for Unity's PlayerPrefs: a JSON file under Application.persistentDataPath, written on each Set and Save.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values;
		static string _file;

		static Dictionary<string, string> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				// The store is read again whenever persistentDataPath changes, for example through
				// UNITY_PERSISTENT_DATA_PATH; Unity keeps one store.
				if (_values == null || file != _file)
				{
					_file = file;
					_values = File.Exists(file)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
						: new Dictionary<string, string>();
				}
				return _values;
			}
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static int GetInt(string key, int defaultValue)
		{
			string value;
			int i;
			return Values.TryGetValue(key, out value) && int.TryParse(value, out i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
			Save();
		}

		public static void Save()
		{
			File.WriteAllText(_file ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Values));
		}
	}
}
