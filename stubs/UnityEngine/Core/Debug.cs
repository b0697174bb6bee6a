// Stands in for the engine's UnityEngine.Debug: the log, written to standard output as "[log|warning|error|exception] message".
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Write(LogType.Log, message);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message);
		}

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception);
		}

		public static void LogFormat(LogType logType, LogOption logOptions, Object context, string format, params object[] args)
		{
			// Ignores logOptions and context, which Unity uses to control the stack trace and
			// highlight an object.
			Write(logType, args == null || args.Length == 0 ? format : string.Format(format, args));
		}

		private static void Write(LogType type, object message)
		{
			string prefix;
			switch (type)
			{
			case LogType.Warning:
				prefix = "[warning] ";
				break;
			case LogType.Error:
				prefix = "[error] ";
				break;
			case LogType.Exception:
				prefix = "[exception] ";
				break;
			default:
				prefix = "[log] ";
				break;
			}
			Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}
	}
}
