using System;
using System.Collections.Generic;
using StrikeCore.Logging;

namespace StrikeCore
{
	/// <summary>
	/// The config files of the game and the settings kept in them. A file is registered under a
	/// name with RegisterConfigFileName; each setting registers itself under that name and a
	/// section (SectionKey); Load reads the file into its settings and Commit writes changed
	/// settings back.
	/// </summary>
	public static class Settings
	{
		private class ConfigFile
		{
			public string Path;

			public readonly List<KeyValuePair<string, IGameSetting>> Entries = new List<KeyValuePair<string, IGameSetting>>();
		}

		private static readonly Dictionary<string, ConfigFile> configFiles = new Dictionary<string, ConfigFile>();

		/// <summary>
		/// Ties the config name to a file (registering it again points it at the new file) and
		/// returns the name for the SectionKeys of the file's settings.
		/// </summary>
		public static string RegisterConfigFileName(string key, string path)
		{
			GetConfigFile(key).Path = path;
			return key;
		}

		public static void RegisterSetting(SectionKey section, IGameSetting setting)
		{
			GetConfigFile(section.ConfigName).Entries.Add(new KeyValuePair<string, IGameSetting>(section.Section, setting));
		}

		/// <summary>
		/// Reads the file into its settings. Keys that are missing, from a missing or unreadable
		/// file too, give the defaults and are written to the file.
		/// </summary>
		public static void Load(string key)
		{
			ConfigFile configFile = GetConfigFile(key);
			if (configFile.Path == null)
			{
				Log.Write(LogLevel.Warning, "No config file registered as " + key);
				return;
			}
			UseFile(configFile, (setting, ini, section) => setting.ReadIni(ini, section));
		}

		/// <summary>
		/// Writes every file that has a changed setting; with force, every registered file.
		/// </summary>
		public static void Commit(bool force)
		{
			foreach (ConfigFile configFile in configFiles.Values)
			{
				if (configFile.Path != null && (force || configFile.Entries.Exists(entry => entry.Value.HasChanged)))
				{
					UseFile(configFile, (setting, ini, section) => setting.WriteIni(ini, section));
				}
			}
		}

		private static void UseFile(ConfigFile configFile, Action<IGameSetting, INIParser, string> eachSetting)
		{
			INIParser ini = new INIParser();
			ini.Open(configFile.Path);
			foreach (KeyValuePair<string, IGameSetting> entry in configFile.Entries)
			{
				eachSetting(entry.Value, ini, entry.Key);
			}
			ini.Close();
		}

		private static ConfigFile GetConfigFile(string key)
		{
			ConfigFile configFile;
			if (!configFiles.TryGetValue(key, out configFile))
			{
				configFile = new ConfigFile();
				configFiles.Add(key, configFile);
			}
			return configFile;
		}
	}
}
