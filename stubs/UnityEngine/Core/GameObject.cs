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

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, Type.EmptyTypes)
		{
		}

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

		public GameObject gameObject => this;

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

		public Component AddComponent(Type componentType)
		{
			return Engine.AddComponent(this, componentType);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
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

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(type, true, includeInactive, found);
			return found.Count > 0 ? found[0] : null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T), false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(type, true, includeInactive, found);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return Cast<T>(GetComponentsInChildren(typeof(T), false));
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			result.Clear();
			result.AddRange(GetComponentsInChildren<T>(includeInactive));
		}

		public void GetComponentsInChildren<T>(List<T> result)
		{
			GetComponentsInChildren(false, result);
		}

		public Component GetComponentInParent(Type type)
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

		// Components of the type on this object (and, with children, on its subtree, depth first);
		// a placeholder that holds none answers with one added to itself.
		private void Collect(Type type, bool children, bool includeInactive, List<Component> found)
		{
			CollectFrom(this, type, children, includeInactive, found);
			if (found.Count == 0 && isPlaceholder)
			{
				Component added = Engine.AddPlaceholderComponent(this, type);
				if (added != null)
					found.Add(added);
			}
		}

		private static void CollectFrom(GameObject gameObject, Type type, bool children, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && children && !gameObject.activeInHierarchy && !gameObject.isAsset)
				return;
			foreach (Component component in gameObject.components)
			{
				if (Object.IsAlive(component) && type.IsInstanceOfType(component))
					found.Add(component);
			}
			if (!children)
				return;
			foreach (Transform child in gameObject.m_Transform.children)
				CollectFrom(child.gameObject, type, true, includeInactive, found);
		}

		private static T[] Cast<T>(Component[] components)
		{
			T[] result = new T[components.Length];
			for (int i = 0; i < result.Length; i++)
				result[i] = (T)(object)components[i];
			return result;
		}
	}
}
