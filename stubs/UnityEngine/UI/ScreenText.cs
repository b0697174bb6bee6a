// Stand-in helper (not an engine type): the screen of the stand-in. Each change of a shown text is printed to standard output.
using System;

namespace UnityEngine.UI
{
	internal static class ScreenText
	{
		// Sets a shown text (null is empty) and, when it changes, prints it under the component's name (its GameObject's
		// name); true when it changed.
		internal static bool Show(Component owner, ref string shown, string text)
		{
			text ??= string.Empty;
			if (text == shown) return false;
			shown = text;
			Console.WriteLine("[text] " + owner.name + ": " + text);
			return true;
		}
	}
}
