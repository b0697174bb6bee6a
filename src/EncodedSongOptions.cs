/// <summary>
/// A room's song options as they travel between the players (the network form of SongOptions).
/// </summary>
public class EncodedSongOptions : NetMessage
{
	public override HandlerId Id => HandlerId.RoomInfo;

	public bool EighthNoteHopo;

	public int MultiplierNote;

	public int HopoFrequency;

	public int Delay;

	public int VideoStartTime;

	public double PlaybackSpeed;

	public bool EndEvents;
}
