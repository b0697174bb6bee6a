using LiteNetLib.Utils;

namespace CHNet.Core
{
	/// <summary>
	/// The buffer a session fills with its connect payload.
	/// </summary>
	public class PacketWriter : NetDataWriter
	{
		public void Write(string value)
		{
			Put(value);
		}

		public void Write(bool value)
		{
			Put(value);
		}

		/// <summary>
		/// The bytes go in as they are, with no length: they are the rest of the payload.
		/// </summary>
		public void WriteBytes(byte[] value)
		{
			Put(value);
		}
	}
}
