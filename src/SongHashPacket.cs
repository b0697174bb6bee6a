using StrikeCore;

/// <summary>
/// The local library's hash and size, sent when a session is joined.
/// </summary>
public class SongHashPacket : NetMessage
{
	public override HandlerId Id => HandlerId.SongHash;

	public SongHash Hash;

	public int SongCount;
}
