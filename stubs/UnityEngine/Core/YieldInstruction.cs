// Stands in for the engine's UnityEngine.YieldInstruction: base of what a coroutine waits on.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
