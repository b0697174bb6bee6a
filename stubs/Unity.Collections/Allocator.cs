// Stands in for the engine's Unity.Collections.Allocator (the lifetime class of a native buffer).
namespace Unity.Collections
{
	public enum Allocator
	{
		Invalid = 0,
		None = 1,
		Temp = 2,
		TempJob = 3,
		Persistent = 4
	}
}
