using System;
using System.Globalization;
using System.IO;
using System.Text;
using IniParser.Model;
using IniParser.Parser;
using UnityEngine;

/// <summary>
/// Reads and writes one INI file: Open loads it (a missing or unreadable file opens empty),
/// ReadValue/WriteValue work on the loaded keys, and Close saves the file if anything was
/// written (a failed write throws to the caller). Section and key names match in any case.
/// </summary>
public class INIParser
{
	private string filePath;

	private IniData data;

	private bool modified;

	public void Open(string path)
	{
		filePath = path;
		modified = false;
		data = null;
		if (File.Exists(path))
		{
			try
			{
				data = CreateParser().Parse(File.ReadAllText(path));
			}
			catch (Exception ex)
			{
				// A damaged file is read as empty; saving it writes a whole file again.
				Debug.LogWarning("Could not read " + path + ": " + ex.Message);
			}
		}
		if (data == null)
		{
			data = CreateParser().Parse("");
		}
	}

	public void Close()
	{
		if (modified && filePath != null)
		{
			string directory = Path.GetDirectoryName(Path.GetFullPath(filePath));
			Directory.CreateDirectory(directory);
			File.WriteAllText(filePath, data.ToString(), new UTF8Encoding(false));
		}
		filePath = null;
		data = null;
		modified = false;
	}

	public bool IsKeyExists(string section, string key)
	{
		return data.Sections.ContainsSection(section) && data.Sections[section].ContainsKey(key);
	}

	public void KeyDelete(string section, string key)
	{
		if (IsKeyExists(section, key))
		{
			data.Sections[section].RemoveKey(key);
			modified = true;
		}
	}

	public string ReadValue(string section, string key, string defaultValue)
	{
		if (!IsKeyExists(section, key))
		{
			return defaultValue;
		}
		return data.Sections[section][key] ?? defaultValue;
	}

	/// <summary>
	/// true/false in any case, or a number (non-zero is true).
	/// </summary>
	public bool ReadValue(string section, string key, bool defaultValue)
	{
		string text = ReadValue(section, key, (string)null);
		bool value;
		if (text != null && bool.TryParse(text.Trim(), out value))
		{
			return value;
		}
		int number;
		if (text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
		{
			return number != 0;
		}
		return defaultValue;
	}

	public int ReadValue(string section, string key, int defaultValue)
	{
		int value;
		if (int.TryParse(ReadValue(section, key, (string)null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
		{
			return value;
		}
		return defaultValue;
	}

	public double ReadValue(string section, string key, double defaultValue)
	{
		double value;
		if (double.TryParse(ReadValue(section, key, (string)null), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
		{
			return value;
		}
		return defaultValue;
	}

	public void WriteValue(string section, string key, string value)
	{
		if (!data.Sections.ContainsSection(section))
		{
			data.Sections.AddSection(section);
		}
		KeyDataCollection keys = data.Sections[section];
		if (!keys.ContainsKey(key))
		{
			keys.AddKey(key);
		}
		keys[key] = value;
		modified = true;
	}

	public void WriteValue(string section, string key, float value)
	{
		WriteValue(section, key, value.ToString(CultureInfo.InvariantCulture));
	}

	private static IniDataParser CreateParser()
	{
		IniDataParser parser = new IniDataParser();
		// Hand-edited files are read as far as they make sense: bad lines are skipped and a
		// repeated key keeps its last value.
		parser.Configuration.CaseInsensitive = true;
		parser.Configuration.AllowDuplicateKeys = true;
		parser.Configuration.OverrideDuplicateKeys = true;
		parser.Configuration.AllowDuplicateSections = true;
		parser.Configuration.SkipInvalidLines = true;
		parser.Configuration.AllowKeysWithoutSection = true;
		return parser;
	}
}
