// Stands in for the engine's UnityEngine.Renderer (material, per-renderer values and sorting; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material m_SharedMaterial;
		private bool m_MaterialInstanced;
		// Replaced, never changed in place, so a copied renderer does not share later changes.
		private Dictionary<int, object> m_PropertyValues = new Dictionary<int, object>();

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
			properties.Clear();
			foreach (KeyValuePair<int, object> pair in m_PropertyValues)
			{
				properties.values[pair.Key] = pair.Value;
			}
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			m_PropertyValues = properties != null ? new Dictionary<int, object>(properties.values) : new Dictionary<int, object>();
		}
	}
}
