// Stands in for the engine's UnityEngine.PlayerPrefs: integers by key, kept in PlayerPrefs.txt under
// Application.persistentDataPath (written by Save and when the application quits).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static string loadedFrom;

		private static Dictionary<string, int> values = new Dictionary<string, int>();

		/// <summary>
		/// Unity keeps PlayerPrefs in a platform store, such as the Windows registry, rather than a
		/// file under persistentDataPath.
		/// </summary>
		private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		// The values of the current persistent folder (read again when the folder changes).
		private static Dictionary<string, int> Values
		{
			get
			{
				string path = FilePath;
				if (path == loadedFrom)
					return values;
				loadedFrom = path;
				values = new Dictionary<string, int>();
				if (File.Exists(path))
				{
					foreach (string line in File.ReadAllLines(path))
					{
						int tab = line.LastIndexOf('\t');
						if (tab > 0 && int.TryParse(line.Substring(tab + 1), out int value))
							values[Unescape(line.Substring(0, tab))] = value;
					}
				}
				return values;
			}
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void Save()
		{
			if (loadedFrom == null)
				return;
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, int> pair in values)
				text.Append(Escape(pair.Key)).Append('\t').Append(pair.Value).Append('\n');
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, text.ToString());
		}

		// Drops unsaved values (Engine.Reset).
		internal static void Forget()
		{
			loadedFrom = null;
			values = new Dictionary<string, int>();
		}

		private static string Escape(string key)
		{
			return key.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string key)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < key.Length; i++)
			{
				if (key[i] == '\\' && i + 1 < key.Length)
				{
					char next = key[++i];
					result.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
				}
				else
				{
					result.Append(key[i]);
				}
			}
			return result.ToString();
		}
	}
}
