using TMPro;
using UnityEngine;

/// <summary>
/// The setlist beside song select: the songs asked for, each with its difficulty and who asked,
/// and whether the player waits for the host to start it.
/// </summary>
public class SetlistMenu : MonoBehaviour
{
	public TextMeshProUGUI setlistText;

	public GameObject waitingForHost;

	public void AddSongToSetlist(SongEntry song, ushort difficulty, string requester)
	{
		SongLibrary.Setlist.Add(song);
		setlistText.text += (setlistText.text.Length > 0 ? "\n" : "") + song.GetDisplayName().GetCleanText() + " (" + (Difficulty)difficulty + ") - " + requester;
	}

	public void SetWaitingForHost(bool waiting)
	{
		waitingForHost.SetActive(waiting);
	}

	public void ShowWaitingForHost()
	{
		SetWaitingForHost(true);
	}
}
