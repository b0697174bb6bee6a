// Stands in for the engine's UnityEngine.CameraClearFlags.
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Nothing = 4
	}
}
