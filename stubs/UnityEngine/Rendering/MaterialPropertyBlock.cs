// Stands in for the engine's UnityEngine.MaterialPropertyBlock (per-renderer shader values; nothing is drawn, so they go nowhere).
namespace UnityEngine
{
	public sealed class MaterialPropertyBlock
	{
		public void SetFloat(int nameID, float value)
		{
		}

		public void SetColor(int nameID, Color value)
		{
		}

		public void SetVector(int nameID, Vector4 value)
		{
		}
	}
}
