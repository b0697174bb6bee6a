/// <summary>
/// Whether the setlist may start, as a player's ready toggle in song select.
/// </summary>
public class SetlistRequest : NetMessage
{
	public override HandlerId Id => HandlerId.SetlistRequest;

	public bool canStartSong;
}
