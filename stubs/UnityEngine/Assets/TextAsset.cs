// Stands in for the engine's UnityEngine.TextAsset (a text or binary resource).
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] m_Bytes;

		public TextAsset() : this(new byte[0])
		{
		}

		// Used where a resource file is read from disk.
		internal TextAsset(byte[] bytes)
		{
			m_Bytes = bytes ?? new byte[0];
		}

		public string text => Encoding.UTF8.GetString(m_Bytes);
	}
}
