// Stands in for the engine's UnityEngine.SpriteRenderer (sprite, tint and flips are kept; nothing is drawn).
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		private Vector2 m_Size = Vector2.one;
		private bool m_SizeSet;

		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public SpriteMaskInteraction maskInteraction { get; set; }

		// Until set, the size is that of the sprite in world units.
		public Vector2 size
		{
			get
			{
				if (m_SizeSet || sprite == null) return m_Size;
				return new Vector2(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit);
			}
			set
			{
				m_Size = value;
				m_SizeSet = true;
			}
		}

		protected override Material DefaultMaterial() => new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default" };
	}
}
