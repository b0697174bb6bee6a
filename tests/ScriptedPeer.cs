using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LiteNetLib;
using LiteNetLib.Utils;

/// <summary>
/// A second member of a room for the online tests: it joins the stand-in server with a profile
/// as the game does, keeps every message it gets (id and body), and sends CHNet messages.
/// </summary>
public class ScriptedPeer
{
	private readonly NetManager manager;

	private NetPeer server;

	public readonly ConcurrentQueue<byte[]> Received = new ConcurrentQueue<byte[]>();

	public ScriptedPeer()
	{
		EventBasedNetListener listener = new EventBasedNetListener();
		listener.NetworkReceiveEvent += (peer, reader, channel, method) => { Received.Enqueue(reader.GetRemainingBytes()); reader.Recycle(); };
		manager = new NetManager(listener) { ChannelsCount = 2, UnconnectedMessagesEnabled = true };
		manager.Start();
	}

	public static int FreePort()
	{
		using (UdpClient probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
		{
			return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
		}
	}

	public void Join(string url, int port, string name)
	{
		CHNet.Core.ProfileMessage profile = new CHNet.Core.ProfileMessage();
		NetworkPlayer player = new NetworkPlayer();
		player.playerName.CurrentValue = name;
		profile.SetProfile(player);
		NetDataWriter data = new NetDataWriter();
		data.Put(url);
		data.Put("");
		data.Put(false);
		data.Put(profile.ProfileData);
		server = manager.Connect("localhost", port, data);
	}

	public void Send(NetMessage message, byte channel = 0)
	{
		NetDataWriter writer = new NetDataWriter();
		writer.Put((byte)message.Id);
		message.Serialize(writer);
		server.Send(writer, channel, DeliveryMethod.ReliableOrdered);
	}

	/// <summary>
	/// Every message of the kind received so far, read into fresh message objects.
	/// </summary>
	public List<T> All<T>() where T : NetMessage, new()
	{
		List<T> found = new List<T>();
		foreach (byte[] bytes in Received)
		{
			T message = new T();
			if (bytes[0] == (byte)message.Id)
			{
				message.Deserialize(new NetDataReader(bytes.Skip(1).ToArray()));
				found.Add(message);
			}
		}
		return found;
	}

	public void Poll()
	{
		manager.PollEvents();
	}

	public void Stop()
	{
		manager.Stop();
	}
}
