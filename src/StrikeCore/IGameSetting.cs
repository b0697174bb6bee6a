namespace StrikeCore
{
	/// <summary>
	/// A value kept in a config file. Settings reads every registered setting when its file is
	/// loaded and writes them back on commit.
	/// </summary>
	public interface IGameSetting
	{
		/// <summary>
		/// Reads the value from the section, falling back to the default when the key is missing
		/// or unreadable; a missing key is written back with the default.
		/// </summary>
		bool ReadIni(INIParser ini, string section);

		void WriteIni(INIParser ini, string section);

		void Reset();

		void RestoreDefault();

		/// <summary>
		/// True while the value differs from the one last read from or written to the file.
		/// </summary>
		bool HasChanged { get; }
	}
}
