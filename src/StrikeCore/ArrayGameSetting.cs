using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace StrikeCore
{
	/// <summary>
	/// A list of values, kept in the file as numbered keys (name0, name1, ...).
	/// </summary>
	public class ArrayGameSetting<T> : GameSetting
	{
		private T[] currentValue;

		private readonly T[] defaultValue;

		private T[] savedValue;

		public ArrayGameSetting(SectionKey section, string keyName, T[] defaultValue) : base(section, keyName)
		{
			this.defaultValue = defaultValue;
			currentValue = (T[])defaultValue.Clone();
			savedValue = (T[])defaultValue.Clone();
		}

		/// <summary>
		/// The array itself, so an element changed in place counts as a change too.
		/// </summary>
		public T[] CurrentValue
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

		public int Count => currentValue.Length;

		public void AddValue(T value)
		{
			CurrentValue = currentValue.Append(value).ToArray();
		}

		public override bool HasChanged => !currentValue.SequenceEqual(savedValue);

		public override void Reset()
		{
			CurrentValue = (T[])defaultValue.Clone();
		}

		public override bool ReadIni(INIParser ini, string section)
		{
			bool found = ini.IsKeyExists(section, keyName + 0);
			List<T> values = new List<T>();
			for (int i = 0; ini.IsKeyExists(section, keyName + i); i++)
			{
				values.Add((T)Convert.ChangeType(ini.ReadValue(section, keyName + i, ""), typeof(T), CultureInfo.InvariantCulture));
			}
			CurrentValue = found ? values.ToArray() : (T[])defaultValue.Clone();
			savedValue = (T[])currentValue.Clone();
			// A missing list is written back with its default, so the file lists every setting.
			if (!found)
			{
				Write(ini, section);
			}
			return found;
		}

		public override void WriteIni(INIParser ini, string section)
		{
			Write(ini, section);
			savedValue = (T[])currentValue.Clone();
		}

		private void Write(INIParser ini, string section)
		{
			for (int i = 0; i < currentValue.Length; i++)
			{
				ini.WriteValue(section, keyName + i, Convert.ToString(currentValue[i], CultureInfo.InvariantCulture) ?? "");
			}
			// Keys left over from a longer list are removed, so the list ends where the array does.
			for (int i = currentValue.Length; ini.IsKeyExists(section, keyName + i); i++)
			{
				ini.KeyDelete(section, keyName + i);
			}
		}
	}
}
