/// <summary>
/// Availability flags from the server, one per song of the local library in the order it was
/// sent: whether every other player in the room has that song too.
/// </summary>
public class OnlineAvailabilityMessage : NetMessage
{
	public override HandlerId Id => HandlerId.OnlineAvailability;

	public int Count;

	public bool[] Flags;

	private int position;

	public void ResetReader()
	{
		position = 0;
	}

	public bool ReadNextBool()
	{
		return Flags[position++];
	}
}
