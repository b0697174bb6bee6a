// Stands in for the engine's UnityEngine.RenderTexture (a render target; the stand-in draws nothing into it).
using System.Collections.Generic;

namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		private static readonly List<RenderTexture> s_FreeTemporaries = new List<RenderTexture>();

		public RenderTexture()
		{
		}

		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
		}

		public static RenderTexture active { get; set; }

		public override int width { get => m_Width; set => m_Width = value; }
		public override int height { get => m_Height; set => m_Height = value; }
		public int depth { get; set; }

		// Hands back a released temporary of the same size and depth when there is one.
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
		{
			lock (s_FreeTemporaries)
			{
				int i = s_FreeTemporaries.FindIndex(t => t.width == width && t.height == height && t.depth == depthBuffer);
				if (i >= 0)
				{
					RenderTexture rt = s_FreeTemporaries[i];
					s_FreeTemporaries.RemoveAt(i);
					return rt;
				}
			}
			return new RenderTexture(width, height, depthBuffer);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp == null) return;
			lock (s_FreeTemporaries)
			{
				if (!s_FreeTemporaries.Contains(temp)) s_FreeTemporaries.Add(temp);
			}
		}

		// Frees the GPU side; there is none here, and the size may change afterwards.
		public void Release()
		{
		}
	}
}
