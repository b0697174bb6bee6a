using System.Text.RegularExpressions;

namespace StrikeCore
{
	/// <summary>
	/// A text setting (names, colour codes). The text may carry rich-text tags such as
	/// &lt;color=#FF0000&gt;.
	/// </summary>
	public class StringGameSetting : GameSetting<string>
	{
		private static readonly Regex RichTextTag = new Regex("<[^<>]*>");

		public StringGameSetting(SectionKey section, string keyName, string defaultValue) : base(section, keyName, defaultValue)
		{
		}

		/// <summary>
		/// The text without its rich-text tags.
		/// </summary>
		public string CurrentValueNoTags => RichTextTag.Replace(CurrentValue ?? "", "");

		/// <summary>
		/// The text as shown: a blank value shows the default.
		/// </summary>
		public string CurrentValueDisplay => string.IsNullOrWhiteSpace(CurrentValueNoTags) ? defaultValue : CurrentValue;

		public static implicit operator string(StringGameSetting setting)
		{
			return setting.CurrentValue;
		}

		protected override bool TryParse(string text, out string value)
		{
			value = text;
			return true;
		}

		protected override string Format(string value)
		{
			return value ?? "";
		}
	}
}
