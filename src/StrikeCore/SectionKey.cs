namespace StrikeCore
{
	/// <summary>
	/// Where a setting lives: the config file registered under ConfigName and a section in it.
	/// </summary>
	public readonly struct SectionKey
	{
		public readonly string ConfigName;

		public readonly string Section;

		public SectionKey(string configName, string section)
		{
			ConfigName = configName;
			Section = section;
		}
	}
}
