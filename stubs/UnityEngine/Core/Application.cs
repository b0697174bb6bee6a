// Stands in for the engine's UnityEngine.Application: data folders (from environment variables, made on
// demand), the platform, quitting, opening links (logged).
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Application
	{
		// The build's version: the running program's.
		public static string version => System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "";

		public static string persistentDataPath => Folder("PROGRAM_PERSISTENT_DATA", "persistent");

		// The game's own data (Resources) ships beside the program, in its Data folder.
		public static string dataPath => Folder("PROGRAM_DATA", Path.Combine(AppContext.BaseDirectory, "Data"));

		public static string streamingAssetsPath => Folder("PROGRAM_STREAMING_ASSETS", "streaming");

		public static string temporaryCachePath => Folder("PROGRAM_TEMP_CACHE", "cache");

		public static bool isEditor => false;

		public static RuntimePlatform platform
		{
			get
			{
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
					return RuntimePlatform.WindowsPlayer;
				if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
					return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		public static void Quit()
		{
			StandIn.Engine.RequestQuit();
		}

		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("[url] " + url);
		}

		// Read each time it is asked for, so a run or a test can point it at its own folder.
		private static string Folder(string variable, string defaultName)
		{
			string path = Environment.GetEnvironmentVariable(variable);
			if (string.IsNullOrEmpty(path))
				path = Path.Combine("run-data", defaultName); // an absolute default stays as it is
			path = Path.GetFullPath(path);
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
