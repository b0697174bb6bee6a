/*
 * Three states a connection passes through, from idle to connected.
 */
namespace CHNet
{
	public enum ConnectionState
	{
		IDLE,
		CONNECTING,
		CONNECTED
	}
}
