// Stands in for the engine's UnityEngine.SortingLayer (the project's sorting layers, "Default" first).
namespace UnityEngine
{
	public struct SortingLayer
	{
		private static readonly string[] s_Layers = { "Default", "Kick / Open Notes", "Notes" };

		// Unknown names give 0, the id of "Default".
		public static int NameToID(string name)
		{
			int i = System.Array.IndexOf(s_Layers, name);
			return i < 0 ? 0 : i;
		}
	}
}
