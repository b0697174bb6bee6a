// Stand-in for the game's server: the master list at the game's ServerUrl, naming this machine's rooms.
using System.Collections.Generic;
using System.Net;
using CHNet.Server;
using LiteNetLib;
using LiteNetLib.Utils;

namespace GameServer
{
	public class MasterList
	{
		private readonly NetManager manager;

		private readonly List<string> rooms = new List<string>();

		public MasterList()
		{
			EventBasedNetListener listener = new EventBasedNetListener();
			listener.NetworkReceiveUnconnectedEvent += OnRequest;
			manager = new NetManager(listener) { UnconnectedMessagesEnabled = true };
		}

		public void Start(int port)
		{
			manager.Start(port);
		}

		public void Add(string address)
		{
			rooms.Add(address);
		}

		public void Poll()
		{
			manager.PollEvents();
		}

		public void Stop()
		{
			manager.Stop();
		}

		private void OnRequest(IPEndPoint from, NetPacketReader reader, UnconnectedMessageType type)
		{
			if (reader.GetByte() == (byte)DiscoveryMessage.ListRequest)
			{
				NetDataWriter writer = new NetDataWriter();
				writer.Put((byte)DiscoveryMessage.List);
				writer.PutArray(rooms.ToArray());
				manager.SendUnconnectedMessage(writer, from);
			}
			reader.Recycle();
		}
	}
}
