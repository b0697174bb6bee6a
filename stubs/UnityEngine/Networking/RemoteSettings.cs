// Stands in for the engine's UnityEngine.RemoteSettings (values fetched from the remote-config service). There is no
// service here: the values are those the engine would have kept from its last fetch, a flat JSON object in the file
// RemoteSettings.json of the persistent data folder, which a run or a test writes; without it, or without the key,
// or with a damaged file, the default is the answer, as in the engine.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class RemoteSettings
	{
		public static bool GetBool(string key, bool defaultValue)
		{
			return Fetched(key, out JsonElement value) && (value.ValueKind == JsonValueKind.True || value.ValueKind == JsonValueKind.False) ? value.GetBoolean() : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			return Fetched(key, out JsonElement value) && value.ValueKind == JsonValueKind.String ? value.GetString() : defaultValue;
		}

		private static bool Fetched(string key, out JsonElement value)
		{
			value = default;
			string path = Path.Combine(Application.persistentDataPath, "RemoteSettings.json");
			if (!File.Exists(path))
				return false;
			Dictionary<string, JsonElement> values;
			try
			{
				values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path));
			}
			catch (JsonException)
			{
				// What the service sent could not be read: the defaults hold.
				return false;
			}
			return values != null && values.TryGetValue(key, out value);
		}
	}
}
