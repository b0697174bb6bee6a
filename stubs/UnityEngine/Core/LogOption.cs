// Stands in for the engine's UnityEngine.LogOption: options of a log message.
namespace UnityEngine
{
	public enum LogOption
	{
		NoStacktrace
	}
}
