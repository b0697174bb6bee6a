namespace CHNet.Core
{
	/// <summary>
	/// A line of chat; the server stamps the sender's slot.
	/// </summary>
	public class ChatMessage : NetMessage
	{
		public override HandlerId Id => HandlerId.Chat;

		public string Text;

		public int PlayerIndex;
	}
}
