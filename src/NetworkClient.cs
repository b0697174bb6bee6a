using LiteNetLib.Utils;

/// <summary>
/// The session's side of the incoming stream: it holds the message being handled, its id already
/// read, so that a handler reads the body into a message object.
/// </summary>
public class NetworkClient
{
	private NetDataReader reader;

	public void SetIncoming(NetDataReader incoming)
	{
		reader = incoming;
	}

	public void ReadMessage<T>(T message) where T : NetMessage
	{
		message.Deserialize(reader);
	}
}
