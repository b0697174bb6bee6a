/// <summary>
/// The in-song options' calibration panel: the audio and video offsets.
/// </summary>
public class CalibrationMenu : InGamePanelMenu
{
	public CalibrationMenu()
	{
		AddRow("Audio Offset", GameSettings.audioOffset);
		AddRow("Video Offset", GameSettings.videoOffset);
	}
}
