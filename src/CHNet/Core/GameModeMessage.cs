using StrikeCore;

namespace CHNet.Core
{
	/// <summary>
	/// The room's game mode.
	/// </summary>
	public class GameModeMessage : NetMessage
	{
		public override HandlerId Id => HandlerId.GameMode;

		public GameMode GameMode;
	}
}
