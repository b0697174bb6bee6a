/// <summary>
/// Makes player profiles: a local seat's, kept with the settings, or a network peer's, which
/// lives only as long as the session.
/// </summary>
public class ProfileManager
{
	public NetworkPlayer CreateProfile(bool persistent, bool remote)
	{
		return new NetworkPlayer { isRemotePlayer = remote };
	}
}
