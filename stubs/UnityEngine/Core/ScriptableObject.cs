// Stands in for the engine's UnityEngine.ScriptableObject: a data object outside the scene.
using System;
using StandIn;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
			instance.name = "";
			Engine.Send(instance, "Awake");
			Engine.Send(instance, "OnEnable");
			return instance;
		}
	}
}
