// Stands in for the engine's UnityEngine.Serialization.FormerlySerializedAsAttribute (the namespace is imported by the code).
using System;

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
	}
}
