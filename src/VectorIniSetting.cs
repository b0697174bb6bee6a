/*
 * Keeps a three-component vector setting as three INI keys named with "_x", "_y" and "_z"
 * suffixes, and tracks its current, default and last-saved values. ReadIni loads each component,
 * falling back to the default, and marks the result as saved. It then writes the default for any
 * key the section lacks. WriteIni writes the current components and marks them saved, so
 * HasChanged compares against the last read or write.
 */
using StrikeCore;
using UnityEngine;

public class VectorIniSetting : IGameSetting
{
	private string keyName;

	private Vector3 currentValue;

	private Vector3 defaultValue;

	private Vector3 savedValue;

	public bool ReadIni(INIParser parser, string section)
	{
		float x = (float)parser.ReadValue(section, keyName + "_x", defaultValue.x);
		float y = (float)parser.ReadValue(section, keyName + "_y", defaultValue.y);
		float z = (float)parser.ReadValue(section, keyName + "_z", defaultValue.z);
		Value = new Vector3(x, y, z);
		// Recording the loaded value as saved makes HasChanged false right after a read.
		savedValue = currentValue;
		if (!parser.IsKeyExists(section, keyName + "_x"))
		{
			parser.WriteValue(section, keyName + "_x", defaultValue.x);
		}
		if (!parser.IsKeyExists(section, keyName + "_y"))
		{
			parser.WriteValue(section, keyName + "_y", defaultValue.y);
		}
		if (!parser.IsKeyExists(section, keyName + "_z"))
		{
			parser.WriteValue(section, keyName + "_z", defaultValue.z);
		}
		return true;
	}

	public VectorIniSetting(SectionKey section, string keyName, Vector3 defaultValue)
	{
		this.keyName = keyName;
		this.defaultValue = defaultValue;
		currentValue = defaultValue;
		Settings.RegisterSetting(section, this);
	}

	public void Reset()
	{
		Value = defaultValue;
	}

	public Vector3 Value
	{
		get
		{
			return currentValue;
		}
		set
		{
			currentValue = value;
		}
	}

	public void RestoreDefault()
	{
		ApplyCurrent(defaultValue);
	}

	public void WriteIni(INIParser parser, string section)
	{
		parser.WriteValue(section, keyName + "_x", currentValue.x);
		parser.WriteValue(section, keyName + "_y", currentValue.y);
		parser.WriteValue(section, keyName + "_z", currentValue.z);
		savedValue = currentValue;
	}

	/// <summary>
	/// Unity's == on Vector3 tolerates tiny float differences, while HasChanged uses the exact
	/// Equals.
	/// </summary>
	public bool IsDefault => Value == defaultValue;

	public bool HasChanged => !savedValue.Equals(currentValue);

	public void SetCurrent(Vector3 value)
	{
		currentValue = value;
	}

	public void ApplyCurrent(Vector3 value)
	{
		currentValue = value;
	}
}
