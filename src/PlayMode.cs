/// <summary>
/// What a song is played as: a match, scored against the best.
/// </summary>
public enum PlayMode
{
	MATCH
}
