using Cysharp.Text;

namespace StrikeCore.Logging
{
	/// <summary>
	/// Somewhere the core's log messages go.
	/// </summary>
	public interface ILogProvider
	{
		void WriteLog(ref Utf16ValueStringBuilder message, LogEntry entry);
	}
}
