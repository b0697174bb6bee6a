namespace StrikeCore
{
	/// <summary>
	/// An on/off setting; it converts to bool wherever a condition reads it.
	/// </summary>
	public class BoolGameSetting : GameSetting<bool>
	{
		public BoolGameSetting(SectionKey section, string keyName, bool defaultValue) : base(section, keyName, defaultValue)
		{
		}

		public bool GetBoolValue => currentValue;

		public static implicit operator bool(BoolGameSetting setting)
		{
			return setting.CurrentValue;
		}

		protected override bool TryParse(string text, out bool value)
		{
			// Accepts true/false in any case and 1/0.
			text = text.Trim();
			if (text == "1")
			{
				value = true;
				return true;
			}
			if (text == "0")
			{
				value = false;
				return true;
			}
			return bool.TryParse(text, out value);
		}

		protected override string Format(bool value)
		{
			return value ? "1" : "0";
		}
	}
}
