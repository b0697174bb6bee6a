/*
 * Forwards formatted log entries to Unity's console through DebugLog, without stack traces.
 */
using StrikeCore.Logging;
using Cysharp.Text;
using UnityEngine;
using UnityWrapper;

internal class UnityLogProvider : ILogProvider
{
	public void WriteLog(ref Utf16ValueStringBuilder message, LogEntry entry)
	{
		DebugLog.Invoke(ToLogType(entry.Level), LogOption.NoStacktrace, message.ToString(), null);
	}

	/// <summary>
	/// Debug, Trace, Info and unknown levels become plain Log; only Warning and Error keep their
	/// severity.
	/// </summary>
	private LogType ToLogType(LogLevel level)
	{
		switch (level)
		{
		case LogLevel.Debug:
			return LogType.Log;
		case LogLevel.Trace:
			return LogType.Log;
		case LogLevel.Warning:
			return LogType.Warning;
		case LogLevel.Info:
			return LogType.Log;
		case LogLevel.Error:
			return LogType.Error;
		default:
			return LogType.Log;
		}
	}
}
