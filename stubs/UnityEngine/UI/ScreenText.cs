// Stand-in helper (not an engine type): the screen of the stand-in. Each change of a shown text is printed to standard output.
using System;

namespace UnityEngine.UI
{
	internal static class ScreenText
	{
		// A component's name is its GameObject's name.
		internal static void Show(Component owner, string text)
		{
			Console.WriteLine("[text] " + owner.name + ": " + text);
		}
	}
}
