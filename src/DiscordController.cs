using ChatPresence;
using UnityEngine;

/// <summary>
/// Shows in the chat app's presence what the player is doing: in the menus, or in an online
/// session. One instance, created by the first scene and kept across scenes.
/// </summary>
public class DiscordController : MonoBehaviour
{
	public static DiscordController Instance;

	private void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void UpdateActivity()
	{
		PresenceService.SetActivity("In the menus", SongLibrary.SongCount + " songs");
	}

	/// <summary>
	/// The online session is set up: the presence says so.
	/// </summary>
	public void OnHostSettingsRead()
	{
		PresenceService.SetActivity("Playing online", null);
	}
}
