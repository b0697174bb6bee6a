namespace CHNet.Core
{
	/// <summary>
	/// The room's host moved to another slot.
	/// </summary>
	public class HostMessage : NetMessage
	{
		public override HandlerId Id => HandlerId.HostChange;

		public int HostIndex;
	}
}
