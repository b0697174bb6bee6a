using UnityEngine;

/// <summary>
/// Player selection as a whole: the local player's ready toggle, and the start of the setlist,
/// which every member of an online room runs on the host's command.
/// </summary>
public class PlayerSelectionCanvas : MonoBehaviour
{
	public void LocalReadyStateChange()
	{
		NetworkLobbyController.Instance.SendRoomReady();
	}

	/// <summary>
	/// Plays the setlist from its first song; online, the song's screen becomes the session's.
	/// </summary>
	public void OnStartSetlistClicked()
	{
		if (SongLibrary.Setlist.Count == 0)
		{
			return;
		}
		GlobalVariables.Instance.IsPlayingSetlist = true;
		GlobalVariables.Instance.SetlistIndex = 0;
		GlobalVariables.Instance.CurrentSong = SongLibrary.Setlist[0];
		if (CHNetManager.Instance.IsConnected)
		{
			NetworkLobbyController.Instance.ActivateComponent(ComponentKind.Gameplay);
		}
		FadeBehaviour.Instance.FadeToScene("Gameplay", 0f);
	}
}
