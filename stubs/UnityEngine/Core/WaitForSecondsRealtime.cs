// Stands in for the engine's UnityEngine.WaitForSecondsRealtime: waits seconds of unscaled time; reusable after Reset.
namespace UnityEngine
{
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private readonly float m_WaitTime;

		private float m_WaitUntilTime = -1f;

		public WaitForSecondsRealtime(float time)
		{
			m_WaitTime = time;
		}

		public override bool keepWaiting
		{
			get
			{
				if (m_WaitUntilTime < 0f)
					m_WaitUntilTime = Time.realtimeSinceStartup + m_WaitTime;
				bool wait = Time.realtimeSinceStartup < m_WaitUntilTime;
				if (!wait)
					Reset();
				return wait;
			}
		}

		public override void Reset()
		{
			m_WaitUntilTime = -1f;
		}
	}
}
