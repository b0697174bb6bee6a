// Stands in for the engine's UnityEngine.Screen: the stand-in's display, 1920x1080 unless PROGRAM_SCREEN says "WxH".
using System;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width => Size()[0];
		public static int height => Size()[1];

		private static int[] Size()
		{
			string value = Environment.GetEnvironmentVariable("PROGRAM_SCREEN");
			string[] parts = string.IsNullOrEmpty(value) ? null : value.Split('x');
			if (parts != null && parts.Length == 2 && int.TryParse(parts[0], out int w) && int.TryParse(parts[1], out int h) && w > 0 && h > 0)
			{
				return new[] { w, h };
			}
			return new[] { 1920, 1080 };
		}
	}
}
