namespace CHNet
{
	/// <summary>
	/// How often a session sends and polls, as the server sets it for the room.
	/// </summary>
	public abstract class SendRateOptions : NetChannel
	{
		public int PacketsPerSecond;
	}
}
