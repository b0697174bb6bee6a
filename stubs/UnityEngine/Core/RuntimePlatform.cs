// Stands in for the engine's UnityEngine.RuntimePlatform: the platform the player runs on.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		Android = 11,
		LinuxPlayer = 13
	}
}
