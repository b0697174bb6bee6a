// Stands in for the engine's object system: the objects of the scene, adding components, the life-cycle
// messages (found by reflection, as the engine does), activation and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static partial class Engine
	{
		// Objects of the scene, in creation order (prefab assets are not here).
		internal static readonly List<GameObject> objects = new List<GameObject>();

		// Their components other than transforms, in the order they were added.
		internal static readonly List<Component> components = new List<Component>();

		private static readonly List<Object> destroyQueue = new List<Object>();

		private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// While above zero, new components wait for their Awake/OnEnable until the objects being built are complete.
		private static int holdDepth;

		private static readonly List<GameObject> held = new List<GameObject>();

		// Set while a prefab asset is being made: new objects are assets.
		private static int assetDepth;

		internal static void Register(GameObject gameObject, Type[] componentTypes)
		{
			gameObject.isAsset = assetDepth > 0;
			if (!gameObject.isAsset)
				objects.Add(gameObject);
			Type transformType = typeof(Transform);
			foreach (Type type in componentTypes)
			{
				if (typeof(RectTransform).IsAssignableFrom(type))
					transformType = type;
			}
			Transform transform = (Transform)Activator.CreateInstance(transformType, true);
			transform.m_GameObject = gameObject;
			gameObject.m_Transform = transform;
			gameObject.components.Add(transform);
			foreach (Type type in componentTypes)
				AddComponent(gameObject, type);
		}

		internal static Component AddComponent(GameObject gameObject, Type type)
		{
			if (!Object.IsAlive(gameObject))
				return null;
			if (typeof(Transform).IsAssignableFrom(type))
				return type.IsInstanceOfType(gameObject.m_Transform) ? gameObject.m_Transform : ReplaceTransform(gameObject, type);
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("Cannot add component of type '" + type.Name + "'.");
				return null;
			}
			if (type.IsDefined(typeof(DisallowMultipleComponent), true) && Find(gameObject, type) != null)
				return null;
			AddRequired(gameObject, type);
			Component component = CreateComponent(gameObject, type);
			FillPlaceholders(component);
			Sync(gameObject);
			return component;
		}

		// A component attached without placeholders or messages (for copies and scene building).
		private static Component CreateComponent(GameObject gameObject, Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.m_GameObject = gameObject;
			gameObject.components.Add(component);
			if (!gameObject.isAsset)
				components.Add(component);
			return component;
		}

		private static Component Find(GameObject gameObject, Type type)
		{
			foreach (Component component in gameObject.components)
			{
				if (!component.destroyed && type.IsInstanceOfType(component))
					return component;
			}
			return null;
		}

		// Adding a RectTransform turns the object's Transform into one, keeping its place in the hierarchy.
		private static Transform ReplaceTransform(GameObject gameObject, Type type)
		{
			Transform old = gameObject.m_Transform;
			Transform transform = (Transform)Activator.CreateInstance(type, true);
			transform.m_GameObject = gameObject;
			transform.m_LocalPosition = old.m_LocalPosition;
			transform.m_LocalRotation = old.m_LocalRotation;
			transform.m_LocalScale = old.m_LocalScale;
			transform.parentTransform = old.parentTransform;
			if (old.parentTransform != null)
				old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = transform;
			foreach (Transform child in old.children)
			{
				child.parentTransform = transform;
				transform.children.Add(child);
			}
			gameObject.components[gameObject.components.IndexOf(old)] = transform;
			gameObject.m_Transform = transform;
			old.destroyed = true;
			return transform;
		}

		// A placeholder answers a request for a component it lacks by adding it (its content is unknown).
		internal static Component AddPlaceholderComponent(GameObject gameObject, Type type)
		{
			if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
				return null;
			return AddComponent(gameObject, type);
		}

		// Brings the components of the object and its children in line with their activity: Awake on first
		// activation, OnEnable/OnDisable as they become active and enabled or stop being so.
		internal static void Sync(GameObject gameObject)
		{
			if (holdDepth > 0)
			{
				if (!held.Contains(gameObject))
					held.Add(gameObject);
				return;
			}
			if (gameObject.isAsset || gameObject.destroyed)
				return;
			SyncTree(gameObject.transform);
		}

		private static void SyncTree(Transform transform)
		{
			GameObject gameObject = transform.gameObject;
			foreach (Component component in gameObject.components.ToArray())
			{
				if (component is Transform || component.destroyed)
					continue;
				if (!component.awoken && gameObject.activeInHierarchy)
				{
					component.awoken = true;
					Send(component, "Awake");
				}
				bool enabled = !component.destroyed && gameObject.activeInHierarchy && (!(component is Behaviour behaviour) || behaviour.enabled);
				if (enabled && !component.enabledState)
				{
					component.enabledState = true;
					Send(component, "OnEnable");
				}
				else if (!enabled && component.enabledState)
				{
					component.enabledState = false;
					Send(component, "OnDisable");
				}
				if (!gameObject.activeInHierarchy && component is MonoBehaviour script)
					StopCoroutines(script);
			}
			foreach (Transform child in transform.children.ToArray())
				SyncTree(child);
		}

		private static void Hold()
		{
			holdDepth++;
		}

		private static void Release()
		{
			if (--holdDepth > 0)
				return;
			GameObject[] waiting = held.ToArray();
			held.Clear();
			foreach (GameObject gameObject in waiting)
				Sync(gameObject);
		}

		// The method the engine would call for a message: public or not, declared on the type or a base type.
		private static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			var key = (type, name, parameterCount);
			if (methods.TryGetValue(key, out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == name && method.GetParameters().Length == parameterCount && !method.IsGenericMethodDefinition)
					{
						found = method;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		// Calls the message if the target has it; an exception is logged and the frame goes on, as in the engine.
		internal static void Send(Object target, string message, params object[] args)
		{
			MethodInfo method = FindMethod(target.GetType(), message, args.Length);
			if (method == null)
				return;
			try
			{
				object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);
				if (result is IEnumerator routine && target is MonoBehaviour script)
					StartCoroutine(script, routine);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		internal static void ScheduleDestroy(Object obj)
		{
			destroyQueue.Add(obj);
		}

		// What OnDestroy destroys in turn goes at the end of the queue and is destroyed in the same pass.
		private static void ProcessDestroys()
		{
			for (int i = 0; i < destroyQueue.Count; i++)
			{
				if (Object.IsAlive(destroyQueue[i]))
					DestroyNow(destroyQueue[i]);
			}
			destroyQueue.Clear();
		}

		private static void DestroyNow(Object obj)
		{
			switch (obj)
			{
			case GameObject gameObject:
				DestroyGameObject(gameObject);
				break;
			case Transform _:
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				break;
			case Component component:
				Unload(component);
				component.gameObject.components.Remove(component);
				break;
			default:
				obj.destroyed = true;
				break;
			}
		}

		private static void DestroyGameObject(GameObject gameObject)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(gameObject.transform, tree);
			foreach (GameObject member in tree)
			{
				foreach (Component component in member.components.ToArray())
				{
					if (!(component is Transform))
						Unload(component);
				}
			}
			gameObject.transform.parentTransform?.children.Remove(gameObject.transform);
			foreach (GameObject member in tree)
			{
				member.transform.destroyed = true;
				member.destroyed = true;
			}
		}

		private static void CollectTree(Transform transform, List<GameObject> tree)
		{
			tree.Add(transform.gameObject);
			foreach (Transform child in transform.children)
				CollectTree(child, tree);
		}

		// OnDisable and OnDestroy as the engine sends them when a component goes away.
		private static void Unload(Component component)
		{
			if (component.destroyed)
				return;
			if (component.enabledState)
			{
				component.enabledState = false;
				Send(component, "OnDisable");
			}
			if (component is MonoBehaviour script)
				StopCoroutines(script);
			if (component.awoken)
				Send(component, "OnDestroy");
			component.destroyed = true;
		}

		private static void DestroyAll()
		{
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (!gameObject.destroyed && gameObject.transform.parentTransform == null)
					DestroyGameObject(gameObject);
			}
			Compact();
		}

		private static void Compact()
		{
			objects.RemoveAll(gameObject => gameObject.destroyed);
			components.RemoveAll(component => component.destroyed);
			coroutines.RemoveAll(coroutine => coroutine.finished);
		}

		// The components of the type on active objects of the scene.
		internal static List<Object> FindObjects(Type type, bool first)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject gameObject in objects)
			{
				if (gameObject.destroyed || !gameObject.activeInHierarchy)
					continue;
				foreach (Component component in gameObject.components)
				{
					if (!component.destroyed && type.IsInstanceOfType(component))
					{
						found.Add(component);
						if (first)
							return found;
					}
				}
			}
			return found;
		}

		// GameObject.Find: an active object by name, or by a path of names ("/Root/Child" from a root).
		internal static GameObject FindGameObject(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject gameObject in objects)
			{
				if (gameObject.destroyed || gameObject.name != path[0] || !gameObject.activeInHierarchy)
					continue;
				if (name.StartsWith("/") && gameObject.transform.parentTransform != null)
					continue;
				Transform found = path.Length == 1 ? gameObject.transform : gameObject.transform.Find(string.Join("/", path, 1, path.Length - 1));
				if (found != null && found.gameObject.activeInHierarchy)
					return found.gameObject;
			}
			return null;
		}
	}
}
