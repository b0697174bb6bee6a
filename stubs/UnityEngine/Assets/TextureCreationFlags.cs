// Stands in for the engine's UnityEngine.Experimental.Rendering.TextureCreationFlags.
using System;

namespace UnityEngine.Experimental.Rendering
{
	[Flags]
	public enum TextureCreationFlags
	{
		None = 0
	}
}
