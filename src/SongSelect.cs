/// <summary>
/// The song list screen. Online, the host's commands reach it: play the chosen song, or go back.
/// </summary>
public class SongSelect : BaseMenu
{
	public void OnPlayClicked()
	{
		if (GlobalVariables.Instance.CurrentSong != null)
		{
			FadeBehaviour.Instance.FadeToScene("Gameplay", 0f);
		}
	}

	public void BackClicked()
	{
		CloseMenu();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The song that picking plays.
	/// </summary>
	public void SetSelectedSong(SongEntry song)
	{
		GlobalVariables.Instance.CurrentSong = song;
	}

	public override void HandleChoice()
	{
		OnPlayClicked();
	}
}
