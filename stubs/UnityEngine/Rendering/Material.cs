// Stands in for the engine's UnityEngine.Material (a shader; nothing is drawn, so its property values and keywords go nowhere).
namespace UnityEngine
{
	public class Material : Object
	{
		public Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			name = string.Empty;
		}

		// A copy with the same shader.
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
		}

		public Shader shader { get; set; }

		public void SetTexture(string name, Texture value)
		{
		}

		public void EnableKeyword(string keyword)
		{
		}
	}
}
