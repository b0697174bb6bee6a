/// <summary>
/// Something on a highway that TrackFadeManager fades: the notes, the beat lines, the highway.
/// </summary>
public interface Fader
{
	FadeTarget FadeTarget { get; }

	void ForceFadePosition(float near, float far, float fadeDistance, float fadeCloseDistance);
}
