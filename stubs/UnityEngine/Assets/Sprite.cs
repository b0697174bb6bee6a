// Stands in for the engine's UnityEngine.Sprite (a rectangle of a texture with its pivot and scale).
namespace UnityEngine
{
	public class Sprite : Object
	{
		private Texture2D m_Texture;
		private Rect m_Rect;
		private float m_PixelsPerUnit = 100f;
		private Vector4 m_Border;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default)
		{
			if (texture == null)
			{
				return null;
			}
			return new Sprite
			{
				m_Texture = texture,
				m_Rect = rect,
				m_PixelsPerUnit = pixelsPerUnit,
				m_Border = border
			};
		}

		public Texture2D texture => m_Texture;
		public Rect rect => m_Rect;
		public float pixelsPerUnit => m_PixelsPerUnit;
		// Left, bottom, right, top, in pixels.
		public Vector4 border => m_Border;

		// Texture coordinates of the quad's corners: top-left, top-right, bottom-left, bottom-right.
		// A sprite without a texture covers the unit square.
		public Vector2[] uv
		{
			get
			{
				float tw = m_Texture != null ? m_Texture.width : 1f, th = m_Texture != null ? m_Texture.height : 1f;
				Rect r = m_Texture != null ? m_Rect : new Rect(0f, 0f, 1f, 1f);
				float x0 = r.xMin / tw, x1 = r.xMax / tw, y0 = r.yMin / th, y1 = r.yMax / th;
				return new[] { new Vector2(x0, y1), new Vector2(x1, y1), new Vector2(x0, y0), new Vector2(x1, y0) };
			}
		}
	}
}
