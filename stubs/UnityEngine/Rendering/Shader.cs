// Stands in for the engine's UnityEngine.Shader (shader assets and property ids).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		// The same name always gives the same id for the whole run.
		public static int PropertyToID(string name)
		{
			lock (s_PropertyIds)
			{
				if (!s_PropertyIds.TryGetValue(name, out int id))
				{
					id = s_PropertyIds.Count + 1;
					s_PropertyIds.Add(name, id);
				}
				return id;
			}
		}

		public static Shader Find(string name)
		{
			if (!s_Shaders.TryGetValue(name, out Shader shader))
			{
				shader = new Shader { name = name };
				s_Shaders.Add(name, shader);
			}
			return shader;
		}

		// Nothing is drawn, so no shader reads a global value.
		public static void SetGlobalTexture(string name, Texture value)
		{
		}
	}
}
