using UnityEngine;

/// <summary>
/// The results screen: play the song again, or go on to the setlist's next song (the main menu
/// after the last).
/// </summary>
public class EndOfSong : MonoBehaviour
{
	public void RestartSong()
	{
		FadeBehaviour.Instance.FadeToScene("Gameplay", 0f);
	}

	public void GoToNextSong()
	{
		GlobalVariables variables = GlobalVariables.Instance;
		if (variables.IsPlayingSetlist && variables.SetlistIndex + 1 < SongLibrary.Setlist.Count)
		{
			variables.CurrentSong = SongLibrary.Setlist[++variables.SetlistIndex];
			FadeBehaviour.Instance.FadeToScene("Gameplay", 0f);
			return;
		}
		FadeBehaviour.Instance.FadeToScene("Main Menu", 0f);
	}
}
