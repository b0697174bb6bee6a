namespace CHNet.Core
{
	/// <summary>
	/// A player left the room.
	/// </summary>
	public class DisconnectMessage : NetChannel
	{
		public override HandlerId Id => HandlerId.PeerDisconnect;

		public int PlayerIndex;
	}
}
