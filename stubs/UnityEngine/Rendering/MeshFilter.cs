// Stands in for the engine's UnityEngine.MeshFilter (holds the mesh of an object).
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		// A filter without an assigned mesh asset holds a blank one.
		public Mesh sharedMesh { get; set; } = new Mesh();
	}
}
