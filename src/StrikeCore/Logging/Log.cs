/*
 * Write copies the text into one ZString builder, passes that builder by reference with a LogEntry
 * of the level to every provider in registration order, and disposes it in finally even when a
 * provider throws.
 */
using System.Collections.Generic;
using Cysharp.Text;

namespace StrikeCore.Logging
{
	/// <summary>
	/// The core's logger: each message is handed to every registered provider.
	/// </summary>
	public static class Log
	{
		private static readonly List<ILogProvider> providers = new List<ILogProvider>();

		public static void AddProvider(ILogProvider provider)
		{
			providers.Add(provider);
		}

		public static void Write(LogLevel level, string text)
		{
			Utf16ValueStringBuilder message = ZString.CreateStringBuilder();
			try
			{
				message.Append(text);
				LogEntry entry = new LogEntry(level);
				foreach (ILogProvider provider in providers)
				{
					provider.WriteLog(ref message, entry);
				}
			}
			finally
			{
				message.Dispose();
			}
		}
	}
}
