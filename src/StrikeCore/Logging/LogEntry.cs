namespace StrikeCore.Logging
{
	/// <summary>
	/// What a provider learns about a message besides its text.
	/// </summary>
	public readonly struct LogEntry
	{
		public LogLevel Level { get; }

		public LogEntry(LogLevel level)
		{
			Level = level;
		}
	}
}
