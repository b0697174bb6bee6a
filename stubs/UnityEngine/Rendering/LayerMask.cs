// Stands in for the engine's UnityEngine.LayerMask (the engine's built-in layers plus the project's layer "SoftMask").
namespace UnityEngine
{
	public struct LayerMask
	{
		private static readonly string[] s_Layers =
		{
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "SoftMask"
		};

		private static int NameToLayer(string layerName) => System.Array.IndexOf(s_Layers, layerName);

		// Unknown names add no bit.
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = name == null ? -1 : NameToLayer(name);
				if (layer >= 0) mask |= 1 << layer;
			}
			return mask;
		}
	}
}
