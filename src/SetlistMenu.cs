using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The setlist beside song select: the songs asked for, each with its difficulty and who asked,
/// and whether the player waits for the host to start it. Songs are put in order or taken out
/// before the setlist starts; the results screen goes on to each next song (EndOfSong).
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

	/// <summary>
	/// The song at index moves by offset places (up when negative), staying within the list.
	/// </summary>
	public void MoveSong(int index, int offset)
	{
		int target = Mathf.Clamp(index + offset, 0, entries.Count - 1);
		SongEntry song = SongLibrary.Setlist[index];
		string entry = entries[index];
		RemoveSong(index);
		SongLibrary.Setlist.Insert(target, song);
		entries.Insert(target, entry);
		ShowSetlist();
	}

	public void RemoveSong(int index)
	{
		SongLibrary.Setlist.RemoveAt(index);
		entries.RemoveAt(index);
		ShowSetlist();
	}

	/// <summary>
	/// The setlist is played from its first song, as player selection starts it.
	/// </summary>
	public void StartSetlist()
	{
		GetComponent<PlayerSelectionCanvas>().OnStartSetlistClicked();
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
