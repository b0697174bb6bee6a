// Stands in for the engine's UnityEngine.TextGenerator (lays text out on one line of fixed-advance glyphs, half the font size wide).
using System;

namespace UnityEngine
{
	public sealed class TextGenerator
	{
		private const float AdvancePerFontSize = 0.5f;

		public int characterCount { get; private set; }

		// Counts the characters that fit in the width of the generation extents.
		public bool Populate(string str, TextGenerationSettings settings)
		{
			str ??= string.Empty;
			float advance = Math.Max(1, settings.fontSize) * AdvancePerFontSize;
			int fit = (int)Math.Floor(settings.generationExtents.x / advance);
			characterCount = Math.Max(0, Math.Min(str.Length, fit));
			return true;
		}

		// Width of the longest line.
		internal static float Width(string text, float fontSize)
		{
			int longest = 0;
			foreach (string line in (text ?? string.Empty).Split('\n'))
			{
				longest = Math.Max(longest, line.Length);
			}
			return longest * fontSize * AdvancePerFontSize;
		}
	}
}
