using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

/// <summary>
/// The text table. StreamingAssets/StringData.json holds {"CATEGORY": {"KEY": "text"}} in English;
/// every language reads it, so a language without its own text shows the English one.
/// </summary>
public static class StringDataManager
{
	public static Languages ActiveLanguages = Languages.EN;

	private static Dictionary<string, Dictionary<string, string>> _strings;

	/// <summary>
	/// "EN", "ES", "ID", "KR", "PR", "IT", "FR", "TU", "CS", "CT" as Loading picks them from the
	/// system language; anything else is English.
	/// </summary>
	public static Languages GetLangByString(string lang)
	{
		Languages l;
		if (System.Enum.TryParse<Languages>(lang, out l))
		{
			return l;
		}
		return Languages.EN;
	}

	/// <summary>
	/// Three-letter code of the active language, sent to the servers and compared by PokerUtil
	/// ("eng", "ind", "kor").
	/// </summary>
	public static string GetLang()
	{
		switch (ActiveLanguages)
		{
			case Languages.ES: return "spa";
			case Languages.ID: return "ind";
			case Languages.CS: return "chs";
			case Languages.CT: return "cht";
			case Languages.KR: return "kor";
			case Languages.PR: return "por";
			case Languages.IT: return "ita";
			case Languages.FR: return "fra";
			case Languages.TU: return "tur";
		}
		return "eng";
	}

	/// <summary>
	/// The text for key in category; a key that isn't in the table shows as the key itself.
	/// </summary>
	public static string GetString(string category, string key)
	{
		if (_strings == null)
		{
			Load();
		}

		Dictionary<string, string> cat;
		string text;
		if (_strings.TryGetValue(category, out cat) && cat.TryGetValue(key, out text))
		{
			return text;
		}
		return key;
	}

	private static void Load()
	{
		string json = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "StringData.json"));
		_strings = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(json);
	}
}
