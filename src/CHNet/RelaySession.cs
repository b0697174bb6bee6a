using System.Net;
using CHNet.Core;
using CHNet.Server;
using LiteNetLib;
using LiteNetLib.Utils;

namespace CHNet
{
	/// <summary>
	/// A session with the relay at the server URL, which carries the traffic to a room that cannot
	/// be reached directly: it connects with the request's mode, address and port and stays open
	/// while the relay keeps it.
	/// </summary>
	public class RelaySession : ISession
	{
		private readonly RequestBuilder settings;

		private readonly NetManager manager = new NetManager(new EventBasedNetListener());

		public RelaySession(RequestBuilder settings, ConnectRequest args, DiskCache cache)
		{
			this.settings = settings;
		}

		public bool Connect()
		{
			IPEndPoint relay = ServerEntryList.ParseAddress(settings.ServerUrl);
			if (relay == null || !manager.Start())
			{
				return false;
			}
			NetDataWriter request = new NetDataWriter();
			request.Put(settings.Mode);
			request.Put(settings.Address);
			request.Put(settings.Port);
			return manager.Connect(relay, request) != null;
		}

		public override bool IsOpen()
		{
			return manager.IsRunning && manager.FirstPeer != null;
		}

		public override void Tick()
		{
			manager.PollEvents();
		}

		public override void DisposeSocket()
		{
			manager.Stop();
		}
	}
}
