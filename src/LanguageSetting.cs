using StrikeCore;

/// <summary>
/// The language setting: the game's texts follow it, so every value it takes (the one read from
/// the settings file too) is handed to LanguageManager.SetLanguage.
/// </summary>
public class LanguageSetting : StringGameSetting
{
	public LanguageSetting(SectionKey section, string keyName, string defaultValue) : base(section, keyName, defaultValue)
	{
	}

	public override string CurrentValue
	{
		get
		{
			return base.CurrentValue;
		}
		set
		{
			base.CurrentValue = value;
			LanguageManager.Instance.SetLanguage(value);
		}
	}
}
