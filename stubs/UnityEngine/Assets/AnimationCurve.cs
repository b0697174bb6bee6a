// Stands in for the engine's UnityEngine.AnimationCurve (evaluated by straight lines between keys).
namespace UnityEngine
{
	[System.Serializable]
	public class AnimationCurve
	{
		private Keyframe[] m_Keys;

		// An unset curve in a script has no keys.
		public AnimationCurve() : this(new Keyframe[0])
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = keys != null ? (Keyframe[])keys.Clone() : new Keyframe[0];
			System.Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
		}

		// Before the first key and after the last one the curve holds their values; no keys give 0.
		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0) return 0f;
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			for (int i = 1; i < m_Keys.Length; i++)
			{
				Keyframe a = m_Keys[i - 1], b = m_Keys[i];
				if (time <= b.time)
				{
					float span = b.time - a.time;
					return span <= 0f ? b.value : a.value + (b.value - a.value) * ((time - a.time) / span);
				}
			}
			return m_Keys[m_Keys.Length - 1].value;
		}
	}
}
