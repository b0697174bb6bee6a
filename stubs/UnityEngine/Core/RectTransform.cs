// Stands in for the engine's UnityEngine.RectTransform: a UI transform placed by pivot and size about its
// anchor (the centre of the parent's rectangle, the engine's default anchors).
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		private Vector2 m_SizeDelta = new Vector2(100f, 100f);

		protected RectTransform()
		{
		}

		public Vector2 pivot
		{
			get { return m_Pivot; }
			set { m_Pivot = value; }
		}

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		// The anchor in the parent's space: the centre of the parent's rectangle (zero when the parent is no RectTransform).
		private Vector2 Anchor => parentTransform is RectTransform parentRect ? parentRect.rect.center : Vector2.zero;

		public Vector2 anchoredPosition
		{
			get { return (Vector2)m_LocalPosition - Anchor; }
			set
			{
				Vector2 anchor = Anchor;
				m_LocalPosition = new Vector3(anchor.x + value.x, anchor.y + value.y, m_LocalPosition.z);
			}
		}

		public Vector3 anchoredPosition3D
		{
			get
			{
				Vector2 anchored = anchoredPosition;
				return new Vector3(anchored.x, anchored.y, m_LocalPosition.z);
			}
			set
			{
				anchoredPosition = value;
				m_LocalPosition.z = value.z;
			}
		}

		public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);
	}
}
