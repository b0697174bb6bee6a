namespace StrikeCore
{
	/// <summary>
	/// A fractional setting, read as a float.
	/// </summary>
	public class FloatGameSetting : NumericGameSetting<float>
	{
		public FloatGameSetting(SectionKey section, string keyName, float defaultValue, float minValue, float maxValue, float step) : base(section, keyName, defaultValue, minValue, maxValue, step)
		{
		}

		public static explicit operator float(FloatGameSetting setting)
		{
			return setting.CurrentValue;
		}
	}
}
