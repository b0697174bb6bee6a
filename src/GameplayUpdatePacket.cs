/// <summary>
/// One gameplay event of a player (such as a solo's progress), passed on by the server with the
/// player's slot.
/// </summary>
public class GameplayUpdatePacket : NetMessage
{
	public override HandlerId Id => HandlerId.GameplayUpdate;

	public int PlayerIndex;

	public byte EventType;

	public bool IsActive;

	public int Value;

	public int SecondaryValue;

	public float FloatValue;
}
