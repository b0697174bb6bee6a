using StrikeCore;

/// <summary>
/// A song asked for the setlist, by checksum and difficulty; the server stamps the asking player's slot.
/// </summary>
public class SongRequest : NetMessage
{
	public override HandlerId Id => HandlerId.SongRequest;

	public SongHash checksum;

	public ushort difficulty;

	public int playerID;
}
