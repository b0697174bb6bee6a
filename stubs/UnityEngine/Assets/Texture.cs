// Stands in for the engine's UnityEngine.Texture (base of the texture assets).
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public virtual int width { get => m_Width; set => throw new NotSupportedException("Texture width cannot be changed."); }
		public virtual int height { get => m_Height; set => throw new NotSupportedException("Texture height cannot be changed."); }
		public TextureWrapMode wrapMode { get; set; }
	}
}
