/// <summary>
/// The settings screen's Audio tab: volumes, miss muting and the output device.
/// </summary>
public class AudioSettingsMenu : SettingsTabMenu
{
	public AudioSettingsMenu()
	{
		AddRow("Master Volume", GameSettings.MasterVolume);
		AddRow("SFX Volume", GameSettings.SfxVolume);
		AddRow("Drum SFX Volume", GameSettings.DrumSfxVolume);
		AddRow("Preview Volume", GameSettings.PreviewVolume);
		AddRow("Miss Volume", GameSettings.MissVolume);
		AddRow("Mute On Miss", GameSettings.MuteOnMiss);
		AddRow("Pause On Focus Loss", GameSettings.PauseOnFocusLoss);
		AddRow("Audio Device", GameSettings.AudioDevice);
		AddRow("Audio Driver", GameSettings.AudioDriver);
		AddRow("Audio Latency", GameSettings.AudioLatency);
		// The calibration scene, which goes back to the main menu when done.
		AddSceneRow("Calibrate", "Calibration");
	}
}
