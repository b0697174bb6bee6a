namespace StrikeCore
{
	/// <summary>
	/// The results of one seat's player in the current song.
	/// </summary>
	public class PlayerStats
	{
	}
}
