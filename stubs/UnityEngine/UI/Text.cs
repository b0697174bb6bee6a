// Stands in for the engine's UnityEngine.UI.Text (legacy UI text; each change is shown on the stand-in's screen).
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		private string m_Text = string.Empty;
		private TextGenerator m_TextCache;

		// The size the scene would give the text.
		private const int FontSize = 14;

		public virtual string text
		{
			get => m_Text;
			set
			{
				if (ScreenText.Show(this, ref m_Text, value))
					SetVerticesDirty();
			}
		}

		public TextGenerator cachedTextGenerator => m_TextCache ??= new TextGenerator();

		public TextGenerationSettings GetGenerationSettings(Vector2 extents) =>
			new TextGenerationSettings { generationExtents = extents, fontSize = FontSize };

		public virtual float preferredWidth => TextGenerator.Width(m_Text, FontSize);
	}
}
