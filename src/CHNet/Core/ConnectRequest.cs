using System.Net;

namespace CHNet.Core
{
	/// <summary>
	/// Where and how to join a room: an endpoint from the server list, or an address and port
	/// (none set means any address, which the lobby takes as this machine), the room's password,
	/// and whether the player only watches.
	/// </summary>
	public class ConnectRequest
	{
		private string address = IPAddress.Any.ToString();

		private ushort port;

		private string password = string.Empty;

		private bool spectator;

		public IPEndPoint EndPoint;

		public IPEndPoint ʿʽʻʿʴʼʸʽʺʹʺ
		{
			set => EndPoint = value;
		}

		/// <summary>
		/// A dedicated seat joins without a player of its own: it watches.
		/// </summary>
		public void SetSpectator(bool isDedicated)
		{
			spectator = isDedicated;
		}

		public bool IsSpectator()
		{
			return spectator;
		}

		public void SetAddress(string value)
		{
			address = value;
		}

		public string GetAddress()
		{
			return address;
		}

		public void SetPort(ushort value)
		{
			port = value;
		}

		public ushort GetPort()
		{
			return port;
		}

		public void SetPassword(string value)
		{
			password = value;
		}

		public string GetPassword()
		{
			return password;
		}
	}
}
