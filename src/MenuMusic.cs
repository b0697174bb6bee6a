using UnityEngine;

/// <summary>
/// Music of the menus: the previews of random songs of the library, one after another, while
/// the menus allow it (song select plays its own previews).
/// </summary>
public class MenuMusic : MonoBehaviour
{
	private bool musicAllowed = true;

	/// <summary>
	/// Allows the menu music or stops asking for it.
	/// </summary>
	public void MusicEventSet(bool allowed)
	{
		musicAllowed = allowed;
	}

	/// <summary>
	/// Plays a random song's preview.
	/// </summary>
	public void PlayMenuMusic()
	{
		musicAllowed = true;
		if (SongLibrary.AllSongs.Count == 0)
		{
			return;
		}
		SongEntry song = SongLibrary.AllSongs[Random.Range(0, SongLibrary.AllSongs.Count)];
		// The audio manager reads the playing song's settings from the game-wide current song.
		BassAudioManager.Instance.CurrentSong = GlobalVariables.Instance.CurrentSong = song;
		BassAudioManager.Instance.PlayPreview(song);
	}

	/// <summary>
	/// Starts the next song when the music is allowed and none plays.
	/// </summary>
	public void RefreshState()
	{
		if (musicAllowed && !BassAudioManager.Instance.IsPlaying)
		{
			PlayMenuMusic();
		}
	}

	private void Update()
	{
		RefreshState();
	}
}
