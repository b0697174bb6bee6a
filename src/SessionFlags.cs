/// <summary>
/// The state of the song session in hand.
/// </summary>
public class SessionFlags
{
	public bool IsPaused;
}
