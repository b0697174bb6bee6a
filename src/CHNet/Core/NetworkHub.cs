using System.Net;
using LiteNetLib;
using LiteNetLib.Utils;

namespace CHNet.Core
{
	/// <summary>
	/// The lobby's transport: one socket, its connection to the room's server, and the session
	/// that its events go to. Events reach the session only when it polls.
	/// </summary>
	public static class NetworkHub
	{
		private static NetManager manager;

		private static NetPeer server;

		private static ISession session;

		private static readonly ProfileStatusMessage profileStatus = new ProfileStatusMessage();

		/// <summary>
		/// Milliseconds between the transport's sends.
		/// </summary>
		public static int SendInterval
		{
			set => manager.UpdateTime = value;
		}

		/// <summary>
		/// Opens a fresh socket (closing an earlier one); false when it cannot be opened.
		/// </summary>
		public static bool Initialize()
		{
			Stop();
			EventBasedNetListener listener = new EventBasedNetListener();
			listener.PeerConnectedEvent += peer => session?.OnConnected(profileStatus);
			listener.PeerDisconnectedEvent += (peer, info) => session?.OnConnectionFailed(profileStatus, info);
			listener.NetworkReceiveEvent += (peer, reader, channel, method) => session?.Receive(reader);
			listener.NetworkReceiveUnconnectedEvent += (endPoint, reader, type) => session?.OnIncomingConnection(endPoint, reader, type);
			listener.ConnectionRequestEvent += request => session?.OnJoinRequest(request);
			manager = new NetManager(listener) { ChannelsCount = 2, UnconnectedMessagesEnabled = true };
			return manager.Start();
		}

		public static void Connect(IPEndPoint endPoint, NetDataWriter data)
		{
			server = manager.Connect(endPoint, data);
		}

		public static void Connect(string address, int port, NetDataWriter data)
		{
			server = manager.Connect(address, port, data);
		}

		internal static void Attach(ISession target)
		{
			session = target;
		}

		internal static bool IsOpen => manager != null && manager.IsRunning;

		internal static void Poll()
		{
			manager?.PollEvents();
		}

		internal static void Send(NetDataWriter data, byte channel, DeliveryMethod method)
		{
			server?.Send(data, channel, method);
		}

		internal static void Stop()
		{
			manager?.Stop();
			manager = null;
			server = null;
		}
	}
}
