namespace CHNet.Core
{
	/// <summary>
	/// A player's profile, whole or as an update; the server stamps the player's slot.
	/// </summary>
	public class ProfileMessage : NetChannel
	{
		public override HandlerId Id => HandlerId.Profile;

		public int PlayerIndex;

		public bool IsUpdate;

		public byte[] ProfileData;
	}
}
