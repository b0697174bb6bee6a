/// <summary>
/// A player is done with the song; the server stamps the player's slot.
/// </summary>
public class SongEndPacket : NetMessage
{
	public override HandlerId Id => HandlerId.SongEnd;

	public int PlayerIndex;
}
