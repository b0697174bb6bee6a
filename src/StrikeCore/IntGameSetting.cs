namespace StrikeCore
{
	/// <summary>
	/// A whole-number setting, read as an int.
	/// </summary>
	public class IntGameSetting : NumericGameSetting<int>
	{
		public IntGameSetting(SectionKey section, string keyName, int defaultValue, int minValue, int maxValue) : base(section, keyName, defaultValue, minValue, maxValue, 1)
		{
		}

		public static explicit operator int(IntGameSetting setting)
		{
			return setting.CurrentValue;
		}
	}
}
