// Stands in for the engine's UnityEngine.Component: a part attached to a GameObject.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Forwards name, tag and component lookups to the GameObject it is attached to; a component
	/// with no GameObject keeps its own name.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		// Life-cycle state kept by the stand-in's engine.
		internal bool awoken;
		internal bool enabledState;
		internal bool started;

		public GameObject gameObject => m_GameObject;

		public Transform transform => m_GameObject?.transform;

		public override string name
		{
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
			set
			{
				if (m_GameObject != null)
					m_GameObject.name = value;
				else
					base.name = value;
			}
		}

		public bool CompareTag(string tag)
		{
			return m_GameObject.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_GameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_GameObject.GetComponentsInChildren<T>();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			m_GameObject.GetComponentsInChildren(includeInactive, result);
		}

		public T GetComponentInParent<T>()
		{
			return m_GameObject.GetComponentInParent<T>();
		}
	}
}
