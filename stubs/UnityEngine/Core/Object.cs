// Stands in for the engine's UnityEngine.Object: base of every engine object (names, destruction, copies, look-ups).
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public class Object
	{
		private static int lastInstanceId;

		private int instanceId = ++lastInstanceId;

		private string objectName = "";

		// Set once the object has been destroyed: from then on it compares equal to null.
		internal bool destroyed;

		/// <summary>
		/// Reading or setting the name of a destroyed object still works in this stub, unlike the
		/// engine, which throws when a destroyed object's name is used.
		/// </summary>
		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// Instantiate of an asset (neither a GameObject nor a Component): a copy with its own identity.
		internal Object CopyAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = ++lastInstanceId;
			copy.name = name + "(Clone)";
			return copy;
		}

		internal static bool IsAlive(Object obj)
		{
			return !ReferenceEquals(obj, null) && !obj.destroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return IsAlive(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xAlive = IsAlive(x);
			bool yAlive = IsAlive(y);
			if (!xAlive || !yAlive)
				return xAlive == yAlive;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			if (other is Object obj)
				return this == obj;
			return other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// At the end of the frame.
		public static void Destroy(Object obj)
		{
			if (IsAlive(obj))
				Engine.ScheduleDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject gameObject = target as GameObject;
			if (ReferenceEquals(gameObject, null) && target is Component component)
				gameObject = component.gameObject;
			if (!IsAlive(gameObject))
				return;
			if (gameObject.transform.parent != null)
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
			else
				gameObject.dontDestroyOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Clone(original, null, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Engine.Clone(original, parent, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.Clone(original, null, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Engine.Clone(original, parent, position, rotation);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			List<Object> found = Engine.FindObjects(typeof(T), true);
			return found.Count > 0 ? (T)found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<Object> found = Engine.FindObjects(typeof(T), false);
			T[] result = new T[found.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = (T)found[i];
			return result;
		}
	}
}
