/// <summary>
/// The in-song options' volume panel.
/// </summary>
public class VolumeMenu : InGamePanelMenu
{
	/// <summary>
	/// Adds five rows at construction, each pairing a label with a static GameSettings value.
	/// </summary>
	public VolumeMenu()
	{
		AddRow("Master Volume", GameSettings.MasterVolume);
		AddRow("SFX Volume", GameSettings.SfxVolume);
		AddRow("Drum SFX Volume", GameSettings.DrumSfxVolume);
		AddRow("Miss Volume", GameSettings.MissVolume);
		AddRow("Mute On Miss", GameSettings.MuteOnMiss);
	}
}
