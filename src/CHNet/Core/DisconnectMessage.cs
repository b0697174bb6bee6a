namespace CHNet.Core
{
	/// <summary>
	/// A player left the room.
	/// </summary>
	public class DisconnectMessage : NetMessage
	{
		public override HandlerId Id => HandlerId.PeerDisconnect;

		public int PlayerIndex;
	}
}
