namespace CHNet.Core
{
	/// <summary>
	/// The slot the server gave the player who asked for one.
	/// </summary>
	public class SlotMessage : NetMessage
	{
		public override HandlerId Id => HandlerId.SlotSelection;

		public int SelectedSlot;
	}
}
