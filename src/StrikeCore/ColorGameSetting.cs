using System.Text.RegularExpressions;

namespace StrikeCore
{
	/// <summary>
	/// A colour code setting: six hex digits RRGGBB, optionally led by '#' and followed by two
	/// alpha digits. Any other text in the file is unreadable, so the setting keeps its default.
	/// </summary>
	public class ColorGameSetting : StringGameSetting
	{
		private static readonly Regex HexColor = new Regex("^#?([0-9A-Fa-f]{6}|[0-9A-Fa-f]{8})$");

		public ColorGameSetting(SectionKey section, string keyName, string defaultValue) : base(section, keyName, defaultValue)
		{
		}

		protected override bool TryParse(string text, out string value)
		{
			value = text.Trim();
			return HexColor.IsMatch(value);
		}
	}
}
