/// <summary>
/// The in-song options' calibration panel: the audio and video offsets.
/// </summary>
public class CalibrationMenu : InGamePanelMenu
{
	public CalibrationMenu()
	{
		AddRow("Audio Offset", GameSettings.audioOffset);
		AddRow("Video Offset", GameSettings.videoOffset);
		// The calibration scene, which goes back to the main menu when done.
		AddSceneRow("Calibrate", "Calibration");
	}
}
