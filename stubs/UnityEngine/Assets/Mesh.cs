// Stands in for the engine's UnityEngine.Mesh (vertex data; getters hand out copies, as the engine does).
using System;

namespace UnityEngine
{
	public class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Color[] m_Colors = new Color[0];

		public Vector3[] vertices
		{
			get => (Vector3[])m_Vertices.Clone();
			set => m_Vertices = (Vector3[])(value ?? new Vector3[0]).Clone();
		}

		public Color[] colors
		{
			get => (Color[])m_Colors.Clone();
			set
			{
				Color[] c = value ?? new Color[0];
				if (c.Length != 0 && c.Length != m_Vertices.Length)
				{
					Debug.LogError("Mesh.colors is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
					return;
				}
				m_Colors = (Color[])c.Clone();
			}
		}
	}
}
