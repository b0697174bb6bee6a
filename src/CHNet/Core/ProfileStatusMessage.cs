namespace CHNet.Core
{
	/// <summary>
	/// The state of the local profile handed to a session's connection callbacks; it carries
	/// nothing that the game reads.
	/// </summary>
	public class ProfileStatusMessage
	{
	}
}
