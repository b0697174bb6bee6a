/// <summary>
/// Player index 5 is the server's signal that every player is ready and the song starts; any
/// other index carries that player's live state, which the player writes and the others show.
/// </summary>
public class SongStartPacket : NetMessage
{
	public override HandlerId Id => HandlerId.SongStart;

	public int PlayerIndex;

	public int Score;

	public int Streak;

	public float StarPower;

	public bool StarPowerActive;

	private int lastScore = -1;

	private int lastStreak;

	private bool lastStarPowerActive;

	/// <summary>
	/// True when the score, streak or star power state moved since the last call.
	/// </summary>
	public bool HasChanged()
	{
		bool changed = Score != lastScore || Streak != lastStreak || StarPowerActive != lastStarPowerActive;
		lastScore = Score;
		lastStreak = Streak;
		lastStarPowerActive = StarPowerActive;
		return changed;
	}
}
