// Stands in for the engine's UnityEngine.GameObject: a named, taggable, activatable holder of components.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		internal Transform m_Transform;

		internal bool m_ActiveSelf = true;

		// Kept across scene loads (set on the root by DontDestroyOnLoad).
		internal bool dontDestroyOnLoad;

		// A blank stand-in for scene or prefab content: GetComponent adds what it is asked for.
		internal bool isPlaceholder;

		// How deep in placeholders this object sits (bounds the placeholders made for its components).
		internal int placeholderDepth;

		// A prefab asset (Resources.Load): outside the scene, receives no messages.
		internal bool isAsset;

		private string m_Tag = "Untagged";

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.Register(this, components);
		}

		public int layer { get; set; }

		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return m_Tag == tag;
		}

		public Transform transform => m_Transform;


		public bool activeSelf => m_ActiveSelf;

		public bool activeInHierarchy
		{
			get
			{
				if (isAsset || destroyed)
					return false;
				for (Transform t = m_Transform; t != null; t = t.parentTransform)
				{
					if (!t.gameObject.m_ActiveSelf)
						return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || destroyed)
				return;
			m_ActiveSelf = value;
			Engine.Sync(this);
		}

		public static GameObject Find(string name)
		{
			return Engine.FindGameObject(name);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Engine.AddComponent(this, typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
			{
				if (Object.IsAlive(component) && type.IsInstanceOfType(component))
					return component;
			}
			return isPlaceholder ? Engine.AddPlaceholderComponent(this, type) : null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T GetComponentInChildren<T>()
		{
			List<Component> found = new List<Component>();
			Collect(typeof(T), false, found);
			return found.Count > 0 ? (T)(object)found[0] : default;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			result.Clear();
			result.AddRange(GetComponentsInChildren<T>(includeInactive));
		}

		private T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(typeof(T), includeInactive, found);
			T[] result = new T[found.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = (T)(object)found[i];
			return result;
		}

		private Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; t != null; t = t.parentTransform)
			{
				if (!t.gameObject.activeInHierarchy && !ReferenceEquals(t, m_Transform))
					continue;
				foreach (Component component in t.gameObject.components)
				{
					if (Object.IsAlive(component) && type.IsInstanceOfType(component))
						return component;
				}
			}
			return isPlaceholder ? Engine.AddPlaceholderComponent(this, type) : null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		// Components of the type on this object and its subtree, depth first; a placeholder that holds none
		// answers with a pair, one added to itself and one on a new child, since a prefab's parts are read by
		// index (a label and its value, a body and its cap).
		private void Collect(Type type, bool includeInactive, List<Component> found)
		{
			CollectFrom(this, type, includeInactive, found);
			if (found.Count == 0 && isPlaceholder)
			{
				Component added = Engine.AddPlaceholderComponent(this, type);
				if (added != null)
				{
					found.Add(added);
					found.Add(Engine.AddPlaceholderComponent(Engine.PlaceholderObject(type.Name, this), type));
				}
			}
		}

		private static void CollectFrom(GameObject gameObject, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !gameObject.activeInHierarchy && !gameObject.isAsset)
				return;
			foreach (Component component in gameObject.components)
			{
				if (Object.IsAlive(component) && type.IsInstanceOfType(component))
					found.Add(component);
			}
			foreach (Transform child in gameObject.m_Transform.children)
				CollectFrom(child.gameObject, type, includeInactive, found);
		}
	}
}
