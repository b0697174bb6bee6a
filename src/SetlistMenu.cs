using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The setlist beside song select: the songs the room's members asked for, each with its
/// difficulty and who asked, and whether the player waits for the host to start it; player
/// selection starts it, and the results screen goes on to each next song (EndOfSong).
/// </summary>
public class SetlistMenu : MonoBehaviour
{
	public TextMeshProUGUI setlistText;

	public GameObject waitingForHost;

	/// <summary>
	/// The shown line of each song of the setlist, in its order.
	/// </summary>
	private readonly List<string> entries = new List<string>();

	public void AddSongToSetlist(SongEntry song, ushort difficulty, string requester)
	{
		SongLibrary.Setlist.Add(song);
		entries.Add(song.GetDisplayName().GetCleanText() + " (" + (Difficulty)difficulty + ") - " + requester);
		ShowSetlist();
	}

	private void ShowSetlist()
	{
		setlistText.text = string.Join("\n", entries);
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
