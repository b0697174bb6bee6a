namespace CHNet.Core
{
	/// <summary>
	/// The host moves the room to a screen, or gives the screen in hand a command.
	/// </summary>
	public class ComponentMessage : NetMessage
	{
		public override HandlerId Id => HandlerId.SessionStart;

		public ComponentKind Component;
	}
}
