// Stands in for the engine's UnityEngine.DrivenTransformProperties.
using System;

namespace UnityEngine
{
	[Flags]
	public enum DrivenTransformProperties
	{
		None = 0,
		All = ~None
	}
}
