/*
 * Loads color settings from .ini files in a "Colors" folder under a base directory held in
 * GlobalVariables, keeping FileNames and ColorSettingsList as parallel lists where the same index
 * names and holds one entry. The first LoadIniColors call builds both lists; later calls go
 * through ReloadAllSettings, which only appends new files and then reloads every entry.
 * FindColorSettings resolves a name to its entry and falls back to the default entry.
 */
using System.Collections.Generic;
using System.IO;
using StrikeCore;
using UnityEngine;

public class ColorManager : MonoBehaviour
{
	private List<string> fileNames;
	private List<ColorSettings> colorSettingsList;
	private string colorsDirectory;
	
	public List<string> FileNames
	{
		get { return this.fileNames; }
		private set { this.fileNames = value; }
	}

	public List<ColorSettings> ColorSettingsList
	{
		get { return this.colorSettingsList; }
		private set { this.colorSettingsList = value; }
	}

	public void LoadIniColors()
	{
		this.colorsDirectory = Path.Combine(GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʵʳʵʷʽʶʵʻʿʳʸ, "Colors");
		if (!Directory.Exists(this.colorsDirectory))
		{
			Directory.CreateDirectory(this.colorsDirectory);
		}
		string path = Path.Combine(this.colorsDirectory, this.DefaultName + ".ini"); if (this.ColorSettingsList != null) { this.ReloadAllSettings(); return; } if (File.Exists(path))
		{
			File.Delete(path);
		}
		this.ColorSettingsList = new List<ColorSettings>();
		this.FileNames = new List<string>();
		foreach (string file in Directory.EnumerateFiles(this.colorsDirectory, "*.ini", SearchOption.AllDirectories))
		{
			string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file);
			// The "GameColors_" prefix must match the key passed to Settings.Load below.
			string configName = global::StrikeCore.Settings.RegisterConfigFileName("GameColors_" + fileNameWithoutExtension, file);
			ColorSettings colorSettings = new ColorSettings();
			colorSettings.SetupSettings(configName);
			this.FileNames.Add(fileNameWithoutExtension);
			this.ColorSettingsList.Add(colorSettings);
		}
		// Ensures the default name is always listed, which FindColorSettings relies on for its
		// fallback.
		if (!this.FileNames.Contains(this.DefaultName))
		{
			string defaultConfigName = global::StrikeCore.Settings.RegisterConfigFileName("GameColors_" + this.DefaultName, Path.Combine(this.colorsDirectory, this.DefaultName + ".ini"));
			ColorSettings defaultColorSettings = new ColorSettings();
			defaultColorSettings.SetupSettings(defaultConfigName);
			this.FileNames.Add(this.DefaultName);
			this.ColorSettingsList.Add(defaultColorSettings);
		}
		// Loading runs only after every file is registered and set up.
		foreach (string key in this.FileNames)
		{
			global::StrikeCore.Settings.Load("GameColors_" + key);
		}
	}

	/// <summary>
	/// Needs LoadIniColors to have run. "Random" yields null; an unknown name like "Foo" yields the
	/// DefaultColors entry.
	/// </summary>
	public ColorSettings FindColorSettings(string name)
	{
		if (name == "Random")
		{
			return null;
		}
		int index = this.IndexOfFileName(name);
		if (index == -1)
		{
			index = this.IndexOfFileName(this.DefaultName);
		}
		return this.ColorSettingsList[index];
	}

	public void ReloadAllSettings()
	{
		foreach (string file in Directory.EnumerateFiles(this.colorsDirectory, "*.ini", SearchOption.AllDirectories))
		{
			string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file);
			// Files already listed are skipped, and entries whose files were removed stay in both
			// lists.
			if (!this.FileNames.Contains(fileNameWithoutExtension))
			{
				string configName = global::StrikeCore.Settings.RegisterConfigFileName("GameColors_" + fileNameWithoutExtension, file);
				ColorSettings colorSettings = new ColorSettings();
				colorSettings.SetupSettings(configName);
				this.FileNames.Add(fileNameWithoutExtension);
				this.ColorSettingsList.Add(colorSettings);
			}
		}
		foreach (string key in this.FileNames)
		{
			global::StrikeCore.Settings.Load("GameColors_" + key);
		}
	}

	/// <summary>
	/// Case-sensitive exact match. Returns the first index found, or -1.
	/// </summary>
	public int IndexOfFileName(string name)
	{
		int result = -1;
		for (int i = 0; i < this.FileNames.Count; i++)
		{
			if (this.FileNames[i] == name)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	public string DefaultName = "DefaultColors";
}
