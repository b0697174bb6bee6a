using StrikeCore;

/// <summary>
/// A player's final results of the song; the server stamps the player's slot.
/// </summary>
public class SongDataPacket : NetMessage
{
	public override HandlerId Id => HandlerId.SongData;

	public int PlayerIndex;

	public PlayerStats PlayerStats;
}
