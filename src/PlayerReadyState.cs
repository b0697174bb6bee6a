/// <summary>
/// A player's pick in player selection: sent with the slot asked for, passed on by the server as the player's role with the player's slot as userID.
/// </summary>
public class PlayerReadyState : NetMessage
{
	public override HandlerId Id => HandlerId.PlayerReadyState;

	public byte Slot;

	public int userID;

	public byte playerRole;
}
