// Stands in for the engine's UnityEngine.Material (a shader with its property values and keywords).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private Dictionary<int, object> m_Values = new Dictionary<int, object>();
		private HashSet<string> m_Keywords = new HashSet<string>();

		public Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			name = string.Empty;
		}

		// A copy with the same shader, values and keywords.
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_Values = new Dictionary<int, object>(source.m_Values);
			m_Keywords = new HashSet<string>(source.m_Keywords);
		}

		public Shader shader { get; set; }

		public void SetTexture(string name, Texture value) => m_Values[Shader.PropertyToID(name)] = value;

		public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);
	}
}
