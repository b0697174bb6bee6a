// Stands in for the engine's UnityEngine.Networking.DownloadHandler (the received body of a web request).
using System.Text;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		private byte[] m_Data;

		internal void SetData(byte[] data) => m_Data = data;

		public byte[] data => m_Data;

		public string text => m_Data == null ? string.Empty : Encoding.UTF8.GetString(m_Data);
	}
}
