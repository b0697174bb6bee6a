// Stands in for the engine's scenes: the start names, for each scene, the root objects and their components
// (the scene files are not written); loading a scene at the end of the frame destroys what is not kept
// (DontDestroyOnLoad) and builds those roots.
using System;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace StandIn
{
	public static partial class Engine
	{
		private sealed class Root
		{
			public string objectName;
			public Type[] componentTypes;
			// Gives the object the values the scene file would hold.
			public Action<GameObject> setUp;
		}

		private static readonly Dictionary<string, List<Root>> scenes = new Dictionary<string, List<Root>>();

		private static string pendingScene;

		// The root components of the scene being built, which its placeholders refer to instead of copies.
		private static readonly List<Component> loadingRoots = new List<Component>();

		// A scene whose roots are one object per component type, named after the type.
		public static void DefineScene(string name, params Type[] rootComponents)
		{
			List<Root> roots = new List<Root>();
			foreach (Type type in rootComponents)
				roots.Add(new Root { objectName = type.Name, componentTypes = new[] { type } });
			scenes[name] = roots;
		}

		// Adds to a scene a root object of the given name carrying the given components.
		public static void DefineRoot(string scene, string objectName, params Type[] components)
		{
			DefineRoot(scene, objectName, null, components);
		}

		// The same, with the values that the scene file would give the object and its components (set after the
		// placeholders are made, before Awake).
		public static void DefineRoot(string scene, string objectName, Action<GameObject> setUp, params Type[] components)
		{
			if (!scenes.TryGetValue(scene, out List<Root> roots))
				scenes[scene] = roots = new List<Root>();
			roots.Add(new Root { objectName = objectName, componentTypes = components, setUp = setUp });
		}

		// A prefab asset that a scene's values refer to: outside the scene until it is instantiated.
		public static GameObject DefinePrefab(string name, params Type[] components)
		{
			GameObject prefab = NewAsset(name);
			foreach (Type type in components)
				AddComponent(prefab, type);
			return prefab;
		}

		internal static void RequestScene(string name)
		{
			pendingScene = name;
		}

		private static void LoadPendingScene()
		{
			string name = pendingScene;
			if (name == null)
				return;
			pendingScene = null;
			if (!scenes.TryGetValue(name, out List<Root> roots))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (!gameObject.destroyed && gameObject.transform.parentTransform == null && !gameObject.dontDestroyOnLoad)
					DestroyGameObject(gameObject);
			}
			Compact();
			// All roots exist before any placeholder is made and before any Awake, as in a loaded scene.
			Hold();
			try
			{
				List<Component> created = new List<Component>();
				List<KeyValuePair<GameObject, Action<GameObject>>> setUps = new List<KeyValuePair<GameObject, Action<GameObject>>>();
				foreach (Root root in roots)
				{
					GameObject gameObject = new GameObject(root.objectName);
					if (root.setUp != null)
						setUps.Add(new KeyValuePair<GameObject, Action<GameObject>>(gameObject, root.setUp));
					foreach (Type type in root.componentTypes)
					{
						if (typeof(Transform).IsAssignableFrom(type))
							AddComponent(gameObject, type);
						else
							created.Add(CreateComponent(gameObject, type));
					}
					Sync(gameObject);
				}
				loadingRoots.AddRange(created);
				foreach (Component component in created)
					AddRequired(component.gameObject, component.GetType());
				foreach (Component component in created)
					FillPlaceholders(component);
				foreach (KeyValuePair<GameObject, Action<GameObject>> setUp in setUps)
					setUp.Value(setUp.Key);
			}
			finally
			{
				loadingRoots.Clear();
				Release();
			}
		}

		private static void AddRequired(GameObject gameObject, Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type required = require.m_Type0;
				if (!required.IsAbstract && Find(gameObject, required) == null)
					AddComponent(gameObject, required);
			}
		}
	}
}
