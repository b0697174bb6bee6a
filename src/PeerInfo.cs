/// <summary>
/// A player's readiness for the screen in hand (room ready), stamped by the server with the player's slot.
/// </summary>
public class PeerInfo : NetMessage
{
	public override HandlerId Id => HandlerId.PeerUpdate;

	public int playerID;
}
