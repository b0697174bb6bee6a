/// <summary>
/// What a fade of the highway reaches: the notes, the highway, or everything.
/// </summary>
public enum Chart2
{
	Notes,
	Highway,
	All,
	Max,
	Fullscreen
}
