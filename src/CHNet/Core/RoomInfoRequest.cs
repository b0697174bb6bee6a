namespace CHNet.Core
{
	/// <summary>
	/// Asks the server for the room's song options.
	/// </summary>
	public class RoomInfoRequest : NetMessage
	{
		public override HandlerId Id => HandlerId.RoomInfoRequest;

	}
}
