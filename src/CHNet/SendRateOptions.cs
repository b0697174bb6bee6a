namespace CHNet
{
	/// <summary>
	/// How often a session sends and polls, as the server sets it for the room.
	/// </summary>
	public abstract class SendRateOptions : NetMessage
	{
		public int PacketsPerSecond;
	}
}
