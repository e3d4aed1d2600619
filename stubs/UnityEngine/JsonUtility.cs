// Stands in for Unity's JsonUtility: fills an object's public fields from JSON.
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };

		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, _options);
		}
	}
}
