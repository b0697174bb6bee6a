// Stands in for the scenes and prefabs that are not written: when a component is added, each serialized field
// that is still null gets a blank placeholder (a child object carrying the component, an empty child object, a
// blank asset, an empty array or list, an empty string), to a bounded depth; a component field whose type is a
// root of the scene being loaded or of an object kept across loads points at that one (not a Transform field). Placeholder objects
// answer a request for a component they lack by adding it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static partial class Engine
	{
		private const int MaxPlaceholderDepth = 3;

		private static readonly Assembly engineAssembly = typeof(Object).Assembly;

		private static readonly Dictionary<Type, List<FieldInfo>> serializedFields = new Dictionary<Type, List<FieldInfo>>();

		// Fields the engine would fill from a scene: public or [SerializeField], not static, readonly, constant or [NonSerialized].
		private static bool IsSerialized(FieldInfo field)
		{
			return !field.IsStatic && !field.IsInitOnly && !field.IsLiteral && !field.IsDefined(typeof(NonSerializedAttribute), false)
				&& (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
		}

		// The serialized fields of a script type and its bases, leaving out the engine's own.
		private static List<FieldInfo> SerializedFields(Type type)
		{
			if (serializedFields.TryGetValue(type, out List<FieldInfo> fields))
				return fields;
			fields = new List<FieldInfo>();
			for (Type t = type; t != null && t.Assembly != engineAssembly; t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (IsSerialized(field))
						fields.Add(field);
				}
			}
			serializedFields[type] = fields;
			return fields;
		}

		private static void FillPlaceholders(Component component)
		{
			FillFields(component, component.gameObject, 0);
		}

		private static void FillFields(object target, GameObject holder, int nesting)
		{
			foreach (FieldInfo field in SerializedFields(target.GetType()))
			{
				if (field.GetValue(target) != null)
					continue;
				object value = Placeholder(field.FieldType, field.Name, holder, nesting);
				if (value != null)
					field.SetValue(target, value);
			}
		}

		private static object Placeholder(Type type, string name, GameObject holder, int nesting)
		{
			if (type == typeof(string))
				return "";
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract)
					return null;
				// Every object has a Transform: a Transform field is the object's own part, not a root's.
				Component existing = typeof(Transform).IsAssignableFrom(type) ? null : SceneRoot(type);
				if (existing != null)
					return existing;
				return holder.placeholderDepth >= MaxPlaceholderDepth ? null : AddComponent(PlaceholderObject(name, holder), type);
			}
			if (type == typeof(GameObject))
				return holder.placeholderDepth >= MaxPlaceholderDepth ? null : PlaceholderObject(name, holder);
			if (typeof(Object).IsAssignableFrom(type))
				return BlankAsset(type, name);
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(type);
			if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)
				&& type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				&& nesting < MaxPlaceholderDepth)
			{
				object value = Activator.CreateInstance(type, true);
				FillFields(value, holder, nesting + 1);
				return value;
			}
			return null;
		}

		// A component of the type that a scene reference would point at rather than a copy: one of the roots of the
		// scene being loaded, or one kept across loads (DontDestroyOnLoad).
		private static Component SceneRoot(Type type)
		{
			foreach (Component root in loadingRoots)
			{
				if (type.IsInstanceOfType(root))
					return root;
			}
			foreach (GameObject gameObject in objects)
			{
				if (gameObject.dontDestroyOnLoad && !gameObject.destroyed && gameObject.transform.parentTransform == null)
				{
					Component kept = Find(gameObject, type);
					if (kept != null)
						return kept;
				}
			}
			return null;
		}

		// A blank asset of the type (made with its parameterless constructor; a ScriptableObject as CreateInstance makes it).
		internal static Object BlankAsset(Type type, string name)
		{
			if (type.IsAbstract)
				return null;
			Object asset;
			if (typeof(ScriptableObject).IsAssignableFrom(type))
				asset = ScriptableObject.CreateInstance(type);
			else if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				asset = (Object)Activator.CreateInstance(type, true);
			else
				return null;
			asset.name = name;
			return asset;
		}

		internal static GameObject PlaceholderObject(string name, GameObject holder)
		{
			GameObject gameObject = holder.isAsset ? NewAsset(name) : new GameObject(name);
			gameObject.isPlaceholder = true;
			gameObject.placeholderDepth = holder.placeholderDepth + 1;
			if (holder.transform is RectTransform)
				ReplaceTransform(gameObject, typeof(RectTransform));
			gameObject.transform.SetParent(holder.transform, false);
			return gameObject;
		}

		// A prefab asset: outside the scene until it is instantiated.
		internal static GameObject NewAsset(string name)
		{
			assetDepth++;
			try
			{
				return new GameObject(name);
			}
			finally
			{
				assetDepth--;
			}
		}
	}
}
