using System.Collections.Generic;

namespace StrikeCore
{
	/// <summary>
	/// A setting holding one value of T, with a default and the value the file last held.
	/// </summary>
	public abstract class GameSetting<T> : GameSetting
	{
		protected T currentValue;

		protected T defaultValue;

		protected T savedValue;

		protected GameSetting(SectionKey section, string keyName, T defaultValue) : base(section, keyName)
		{
			this.defaultValue = defaultValue;
			currentValue = defaultValue;
			savedValue = defaultValue;
		}

		public virtual T CurrentValue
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

		public T DefaultValue => defaultValue;

		/// <summary>
		/// True while the value is the preset (default) one.
		/// </summary>
		public bool IsPresetValue => EqualityComparer<T>.Default.Equals(currentValue, defaultValue);

		public override bool HasChanged => !EqualityComparer<T>.Default.Equals(savedValue, currentValue);

		public override void Reset()
		{
			CurrentValue = defaultValue;
		}

		public override bool ReadIni(INIParser ini, string section)
		{
			bool found = ini.IsKeyExists(section, keyName);
			T value;
			if (!found || !TryParse(ini.ReadValue(section, keyName, ""), out value))
			{
				value = defaultValue;
			}
			CurrentValue = value;
			savedValue = currentValue;
			// A missing key is written back with its default, so the file lists every setting.
			if (!found)
			{
				ini.WriteValue(section, keyName, Format(currentValue));
			}
			return found;
		}

		public override void WriteIni(INIParser ini, string section)
		{
			ini.WriteValue(section, keyName, Format(currentValue));
			savedValue = currentValue;
		}

		/// <summary>
		/// Reads the text of the key; false when it is not a valid value.
		/// </summary>
		protected abstract bool TryParse(string text, out T value);

		protected abstract string Format(T value);
	}
}
