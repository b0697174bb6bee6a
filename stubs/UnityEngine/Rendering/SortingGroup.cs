// Stands in for the engine's UnityEngine.Rendering.SortingGroup (sorting of a renderer group; nothing is drawn).
namespace UnityEngine.Rendering
{
	public sealed class SortingGroup : Behaviour
	{
		public int sortingLayerID { get; set; }
	}
}
