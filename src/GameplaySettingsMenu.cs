/// <summary>
/// The settings screen's Gameplay tab: song speed, offsets and what the highway shows.
/// </summary>
public class GameplaySettingsMenu : SettingsTabMenu
{
	public GameplaySettingsMenu()
	{
		AddRow("Song Speed", GameSettings.SongSpeed);
		AddRow("Audio Offset", GameSettings.audioOffset);
		AddRow("Video Offset", GameSettings.videoOffset);
		AddRow("Show Hit Window", GameSettings.ShowHitWindow);
		AddRow("Hide Remote Solos", GameSettings.HideRemoteSolos);
	}
}
