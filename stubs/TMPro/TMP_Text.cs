// Stands in for TextMeshPro's TMPro.TMP_Text (rich text; each change is shown on the stand-in's screen, sizes come from the visible characters).
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : Graphic
	{
		private string m_text = string.Empty;

		// The size the scene would give the text.
		private const float FontSize = 36f;

		public virtual string text
		{
			get => m_text;
			set
			{
				if (ScreenText.Show(this, ref m_text, value))
					SetVerticesDirty();
			}
		}

		public float alpha
		{
			get => color.a;
			set
			{
				Color c = color;
				c.a = value;
				color = c;
			}
		}

		// The size the whole text needs.
		public Vector2 GetPreferredValues() => Measure(m_text);

		// The size of the text as laid out; with no wrapping here it is the size the text needs.
		public Vector2 GetRenderedValues(bool onlyVisibleCharacters) => Measure(m_text);

		// The layout is measured whenever it is asked for, so there is nothing to bring up to date.
		public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
		{
		}

		// Visible characters are laid out as by TextGenerator, lines as tall as the font size.
		private Vector2 Measure(string source)
		{
			string visible = VisibleText(source);
			if (visible.Length == 0) return Vector2.zero;
			return new Vector2(TextGenerator.Width(visible, FontSize), visible.Split('\n').Length * FontSize);
		}

		// The text without rich-text tags; what stands between <noparse> and </noparse> is kept as written.
		private static string VisibleText(string source)
		{
			StringBuilder visible = new StringBuilder(source.Length);
			bool noParse = false;
			int i = 0;
			while (i < source.Length)
			{
				char c = source[i];
				int close = c == '<' ? source.IndexOf('>', i + 1) : -1;
				if (close > i + 1)
				{
					string tag = source.Substring(i + 1, close - i - 1);
					if (noParse ? tag.Equals("/noparse", StringComparison.OrdinalIgnoreCase) : IsTag(tag))
					{
						if (tag.Equals("noparse", StringComparison.OrdinalIgnoreCase)) noParse = true;
						else if (noParse) noParse = false;
						i = close + 1;
						continue;
					}
				}
				visible.Append(c);
				i++;
			}
			return visible.ToString();
		}

		private static bool IsTag(string tag)
		{
			string body = tag.StartsWith("/") ? tag.Substring(1) : tag;
			return body.Length > 0 && (char.IsLetter(body[0]) || body[0] == '#') && body.IndexOf('<') < 0;
		}
	}
}
