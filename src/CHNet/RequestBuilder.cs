namespace CHNet
{
	/// <summary>
	/// What a relay session asks the relay at the server URL for: a mode and the game server's
	/// address and port.
	/// </summary>
	public class RequestBuilder
	{
		public int Mode { get; private set; }

		public string ServerUrl { get; private set; }

		public string Address { get; private set; }

		public ushort Port { get; private set; }

		public void SetMode(int mode)
		{
			Mode = mode;
		}

		public void SetServerUrl(string url)
		{
			ServerUrl = url;
		}

		public void SetAddress(string address)
		{
			Address = address;
		}

		public void SetPort(ushort port)
		{
			Port = port;
		}
	}
}
