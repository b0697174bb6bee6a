// Stands in for the engine's UnityEngine.RenderTexture (a render target; the stand-in draws nothing into it).
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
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

		// The engine pools temporaries to spare GPU memory; there is none here, so each is a new texture.
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
		{
			return new RenderTexture(width, height, depthBuffer);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
		}

		// Frees the GPU side; there is none here, and the size may change afterwards.
		public void Release()
		{
		}
	}
}
