// Stands in for the engine's Instantiate: a deep copy of an object and its children, their components'
// serialized fields copied, references into the original pointing into the copy; the copy wakes once complete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static partial class Engine
	{
		private const int MaxCopyNesting = 8;

		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (!Object.IsAlive(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (ReferenceEquals(source, null) && original is Component component)
				source = component.gameObject;
			if (ReferenceEquals(source, null))
				return original.CopyAsset();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			Hold();
			try
			{
				copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component from && !(from is Transform))
						CopyFields(from, pair.Value, map);
				}
				Transform transform = copy.transform;
				if (parent != null)
					transform.SetParent(parent, false);
				if (position.HasValue)
				{
					transform.position = position.Value;
					transform.rotation = rotation.Value;
				}
				else if (parent == null)
				{
					transform.position = source.transform.position;
					transform.rotation = source.transform.rotation;
				}
				Sync(copy);
			}
			finally
			{
				Release();
			}
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_ActiveSelf = source.m_ActiveSelf;
			copy.isPlaceholder = source.isPlaceholder;
			copy.placeholderDepth = source.placeholderDepth;
			Transform from = source.transform;
			if (from is RectTransform)
			{
				ReplaceTransform(copy, from.GetType());
				foreach (FieldInfo field in typeof(RectTransform).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					field.SetValue(copy.transform, field.GetValue(from));
			}
			copy.transform.m_LocalPosition = from.m_LocalPosition;
			copy.transform.m_LocalRotation = from.m_LocalRotation;
			copy.transform.m_LocalScale = from.m_LocalScale;
			map[source] = copy;
			map[from] = copy.transform;
			foreach (Component component in source.components)
			{
				if (!(component is Transform) && !component.destroyed)
					map[component] = CreateComponent(copy, component.GetType());
			}
			foreach (Transform child in from.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy.transform);
			}
			return copy;
		}

		private static readonly Dictionary<Type, List<FieldInfo>> copiedFields = new Dictionary<Type, List<FieldInfo>>();

		// Script fields as the engine serializes them; engine components (below Component) field by field.
		private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo field in CopiedFields(from.GetType()))
				field.SetValue(to, CopyValue(field.GetValue(from), map, 0));
		}

		private static List<FieldInfo> CopiedFields(Type type)
		{
			if (copiedFields.TryGetValue(type, out List<FieldInfo> fields))
				return fields;
			fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == engineAssembly;
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engine || (IsSerialized(field) && IsSerializable(field.FieldType)))
						fields.Add(field);
				}
			}
			copiedFields[type] = fields;
			return fields;
		}

		private static bool IsSerializable(Type type)
		{
			// Every value type passes, a script's own struct without [Serializable], DateTime or a
			// nullable included, so such fields are copied here, while Unity's serializer leaves
			// them out of the copy.
			if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				return true;
			// Arrays and lists recurse, so int[][] or List<List<int>> pass too, though Unity
			// serializes neither.
			if (type.IsArray)
				return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(type.GetGenericArguments()[0]);
			return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type);
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, int nesting)
		{
			switch (value)
			{
			case null:
				return null;
			case Object obj:
				return map.TryGetValue(obj, out Object inCopy) ? inCopy : obj;
			case string _:
			case ValueType _:
			case Delegate _:
				return value;
			case Array array:
			{
				Type element = array.GetType().GetElementType();
				// Values, strings and assets (sprites, colours...) are the same in the copy.
				if (element.IsValueType || element == typeof(string) || (typeof(Object).IsAssignableFrom(element) && !element.IsAssignableFrom(typeof(GameObject)) && !element.IsAssignableFrom(typeof(Component)) && !typeof(Component).IsAssignableFrom(element)))
					return array.Clone();
				Array copy = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, nesting), i);
				return copy;
			}
			}
			Type type = value.GetType();
			// Listeners added at run time are not serialized: a copied event starts without them.
			if (value is UnityEngine.Events.UnityEvent)
				return Activator.CreateInstance(type);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, map, nesting));
				return copy;
			}
			// Every instance field of a nested [Serializable] object is copied here, private
			// unmarked ones too, while Unity carries over only its public and [SerializeField]
			// fields.
			if (nesting < MaxCopyNesting && type.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						field.SetValue(copy, CopyValue(field.GetValue(value), map, nesting + 1));
				}
				return copy;
			}
			return value;
		}
	}
}
