using UnityEngine;

namespace UnityWrapper
{
	/// <summary>
	/// Hands a message to the engine's log with its type and options.
	/// </summary>
	public static class DebugLog
	{
		public static void Invoke(LogType logType, LogOption logOptions, string message, Object context)
		{
			Debug.LogFormat(logType, logOptions, context, "{0}", message);
		}
	}
}
