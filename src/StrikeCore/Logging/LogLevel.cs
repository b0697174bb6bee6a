/*
 * Severity levels given to Log.Write, which hands each one on inside a LogEntry.
 */
namespace StrikeCore.Logging
{
	public enum LogLevel
	{
		Debug,
		Trace,
		Info,
		Warning,
		Error
	}
}
