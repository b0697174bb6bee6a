// Stands in for the engine's UnityEngine.Renderer (material and sorting; nothing is drawn, so per-renderer values go nowhere).
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material m_SharedMaterial;
		private bool m_MaterialInstanced;

		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		protected virtual Material DefaultMaterial() => null;

		public Material sharedMaterial
		{
			get => m_SharedMaterial ??= DefaultMaterial();
			set
			{
				m_SharedMaterial = value;
				m_MaterialInstanced = false;
			}
		}

		// The first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				Material shared = sharedMaterial;
				if (!m_MaterialInstanced && shared != null)
				{
					m_SharedMaterial = new Material(shared) { name = shared.name + " (Instance)" };
					m_MaterialInstanced = true;
				}
				return m_SharedMaterial;
			}
			set => sharedMaterial = value;
		}

		public void GetPropertyBlock(MaterialPropertyBlock properties)
		{
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
		}
	}
}
