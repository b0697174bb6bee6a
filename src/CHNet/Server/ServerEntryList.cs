using System.Collections.Generic;
using System.Net;
using LiteNetLib;
using LiteNetLib.Utils;

namespace CHNet.Server
{
	/// <summary>
	/// The server list's search: it asks each known address and the master list for rooms, and
	/// keeps one entry for each room that answers, in the order they came or were sorted.
	/// </summary>
	public class ServerEntryList
	{
		private readonly List<ServerEntry> entries = new List<ServerEntry>();

		private readonly List<IPEndPoint> addresses = new List<IPEndPoint>();

		private IPEndPoint master;

		private NetManager manager;

		/// <summary>
		/// Adds "host:port" addresses; blank ones are skipped.
		/// </summary>
		public void ʻʹʹʶʺʴʽʵʶʽʹ(IEnumerable<string> list)
		{
			foreach (string address in list)
			{
				IPEndPoint endPoint = ParseAddress(address);
				if (endPoint != null && !addresses.Contains(endPoint))
				{
					addresses.Add(endPoint);
				}
			}
		}

		/// <summary>
		/// The master list's "host:port".
		/// </summary>
		public void ʺʷʻʲʴʺʷʺʺʶʴ(string url)
		{
			master = ParseAddress(url);
		}

		public List<ServerEntry> ʳʼʴʼʸʳʼʾʲʴʵ()
		{
			return entries;
		}

		/// <summary>
		/// Sends one round of requests; the answers come in through ʴʵʾˀʾʺˀˁʽʵʹ.
		/// </summary>
		public void ʿʻʸʹʵʸʼʷʲʵʲ()
		{
			if (manager == null)
			{
				EventBasedNetListener listener = new EventBasedNetListener();
				listener.NetworkReceiveUnconnectedEvent += OnAnswer;
				manager = new NetManager(listener) { UnconnectedMessagesEnabled = true };
				manager.Start();
			}
			foreach (IPEndPoint address in addresses)
			{
				Ask(DiscoveryMessage.InfoRequest, address);
			}
			if (master != null)
			{
				Ask(DiscoveryMessage.ListRequest, master);
			}
		}

		public void ʴʵʾˀʾʺˀˁʽʵʹ()
		{
			manager?.PollEvents();
		}

		public void ʸʳʽʵʼʶʸˁˀʼʷ()
		{
			manager?.Stop();
			manager = null;
		}

		private void Ask(DiscoveryMessage kind, IPEndPoint to)
		{
			NetDataWriter writer = new NetDataWriter();
			writer.Put((byte)kind);
			manager.SendUnconnectedMessage(writer, to);
		}

		private void OnAnswer(IPEndPoint from, NetPacketReader reader, UnconnectedMessageType type)
		{
			switch ((DiscoveryMessage)reader.GetByte())
			{
				case DiscoveryMessage.Info:
					ServerEntry entry = ServerEntry.Read(reader, from);
					int index = entries.FindIndex(e => e.ʶʾʿʶʻʶʼʻʽʿʿ.Equals(from));
					if (index < 0)
					{
						entries.Add(entry);
					}
					else
					{
						entries[index] = entry;
					}
					break;
				case DiscoveryMessage.List:
					string[] rooms = reader.GetStringArray();
					ʻʹʹʶʺʴʽʵʶʽʹ(rooms);
					foreach (string room in rooms)
					{
						Ask(DiscoveryMessage.InfoRequest, ParseAddress(room));
					}
					break;
			}
			reader.Recycle();
		}

		internal static IPEndPoint ParseAddress(string address)
		{
			int colon = string.IsNullOrWhiteSpace(address) ? -1 : address.LastIndexOf(':');
			if (colon <= 0 || !int.TryParse(address.Substring(colon + 1), out int port))
			{
				return null;
			}
			return NetUtils.MakeEndPoint(address.Substring(0, colon), port);
		}
	}
}
