using CHNet;
using StrikeCore;

namespace CHNet.Core
{
	/// <summary>
	/// The server's welcome: the player's own slot, the host's slot, the game mode and the send rate.
	/// </summary>
	public class SessionInfo : SendRateOptions
	{
		public override HandlerId Id => HandlerId.Welcome;

		public int PlayerIndex;

		public int HostIndex;

		public GameMode GameMode;
	}
}
