/// <summary>
/// What a fade of the highway reaches: the notes, the highway, or everything.
/// </summary>
public enum FadeTarget
{
	Notes,
	Highway,
	All,
	Max,
	Fullscreen
}
