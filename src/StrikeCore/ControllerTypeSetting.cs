namespace StrikeCore
{
	/// <summary>
	/// A profile's controller kind, kept as its number.
	/// </summary>
	public class ControllerTypeSetting : IntGameSetting
	{
		public ControllerTypeSetting(SectionKey section, string keyName, ControllerType defaultValue) : base(section, keyName, (int)defaultValue, (int)ControllerType.Guitar, (int)ControllerType.Gamepad)
		{
		}

		public ControllerType GetControllerType => (ControllerType)CurrentValue;
	}
}
