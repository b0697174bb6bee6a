using StrikeCore;

/// <summary>
/// The checksums of the next run of the local library's songs.
/// </summary>
public class SongBatchPacket : NetMessage
{
	public override HandlerId Id => HandlerId.SongBatch;

	public byte Count;

	public SongHash[] Songs;
}
