using UnityEngine;

/// <summary>
/// The song player panel: each of its rows (AudioControls) names a song, and the row's play
/// button plays that song's preview through the audio manager, which then holds it as the song
/// being heard.
/// </summary>
public class SongPlayerUI : MonoBehaviour
{
	public void ʵʽʼʿʼʶʶʺʾʿʾ(AudioControls entry)
	{
		BassAudioManager.Instance.CurrentSong = entry.CurrentSong;
		BassAudioManager.Instance.PlayPreview(entry.CurrentSong);
	}
}
