// Stands in for the engine's UnityEngine.JsonUtility: JSON into the public fields of an object (the types the game reads have no others).
using System;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

		// Text that is not JSON of the object's shape gives an ArgumentException, as in the engine.
		public static T FromJson<T>(string json)
		{
			if (string.IsNullOrEmpty(json)) return default;
			try
			{
				return JsonSerializer.Deserialize<T>(json, s_Options);
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}
	}
}
