namespace CHNet.Core
{
	/// <summary>
	/// The room's state as the server sends it to each member: its open ports and how many watch.
	/// </summary>
	public class ServerInfoMessage : NetMessage
	{
		public override HandlerId Id => HandlerId.ServerInfo;

		public short[] AvailablePorts;

		public int Spectators;
	}
}
