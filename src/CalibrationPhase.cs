/// <summary>
/// Where the calibration stands: the intro, the audio pass and its result, the video pass and its
/// result.
/// </summary>
public enum CalibrationPhase
{
	Intro,
	Audio,
	AudioFinished,
	Video,
	VideoFinished
}
