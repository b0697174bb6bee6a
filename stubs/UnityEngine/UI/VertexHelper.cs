// Stands in for the engine's UnityEngine.UI.VertexHelper (the mesh a Graphic fills in OnPopulateMesh; nothing is drawn from it).
namespace UnityEngine.UI
{
	public class VertexHelper
	{
	}
}
