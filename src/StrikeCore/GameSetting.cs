namespace StrikeCore
{
	/// <summary>
	/// Base of the game's settings: one key in a registered config file.
	/// </summary>
	public abstract class GameSetting : IGameSetting
	{
		protected readonly string keyName;

		protected GameSetting(SectionKey section, string keyName)
		{
			this.keyName = keyName;
			Settings.RegisterSetting(section, this);
		}

		public abstract bool ReadIni(INIParser ini, string section);

		public abstract void WriteIni(INIParser ini, string section);

		public abstract void Reset();

		public void RestoreDefault()
		{
			Reset();
		}

		public abstract bool HasChanged { get; }
	}
}
