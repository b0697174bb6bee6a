using System.Collections.Generic;
using System.Net;
using LiteNetLib;
using LiteNetLib.Utils;

namespace CHNet.Core
{
	/// <summary>
	/// The base of a session with a room's server: its transport, the payload it connects with,
	/// the incoming message and the routing of each message by id, first to the session's own
	/// handlers and then to those of the active component (the screen in hand), and the reusable
	/// message objects it reads into and sends.
	/// </summary>
	public abstract class ISession
	{
		protected readonly MessageRouter MessageRouter = new MessageRouter();

		protected readonly Dictionary<ComponentKind, SessionComponent> components = new Dictionary<ComponentKind, SessionComponent>();

		private readonly NetworkClient client = new NetworkClient();

		private readonly PacketWriter writer = new PacketWriter();

		private SessionComponent activeComponent;

		protected ServerInfoMessage serverInfo = new ServerInfoMessage();

		protected ProfileMessage profileMessage = new ProfileMessage();

		protected EncodedSongOptions roomInfo = new EncodedSongOptions();

		protected DisconnectMessage disconnectMessage = new DisconnectMessage();

		protected SessionInfo sessionInfo = new SessionInfo();

		protected SlotMessage slotMessage = new SlotMessage();

		protected PeerInfo peerInfo = new PeerInfo();

		protected ChatMessage chatMessage = new ChatMessage();

		protected HostMessage hostMessage = new HostMessage();

		protected GameModeMessage gameModeMessage = new GameModeMessage();

		protected ComponentMessage statusMessage = new ComponentMessage();

		/// <summary>
		/// Registers the components and the handlers, then takes the transport's events.
		/// </summary>
		public void Initialize()
		{
			RegisterComponents();
			foreach (SessionComponent component in components.Values)
			{
				component.Attach();
			}
			RegisterMessageHandlers();
			NetworkHub.Attach(this);
		}

		public virtual bool IsOpen()
		{
			return NetworkHub.IsOpen;
		}

		/// <summary>
		/// One tick: handles what arrived, then lets the active component do its part.
		/// </summary>
		public virtual void Tick()
		{
			NetworkHub.Poll();
			activeComponent?.Enter();
		}

		public virtual void DisposeSocket()
		{
			NetworkHub.Stop();
		}

		public PacketWriter GetWriter()
		{
			return writer;
		}

		public NetworkClient GetClient()
		{
			return client;
		}

		public void Send(NetMessage message, DeliveryMode mode, int channel)
		{
			NetDataWriter data = new NetDataWriter();
			data.Put((byte)message.Id);
			message.Serialize(data);
			NetworkHub.Send(data, (byte)channel, (DeliveryMethod)mode);
		}

		/// <summary>
		/// How many members of the room watch, as the server last told.
		/// </summary>
		public int Spectators => serverInfo.Spectators;

		public SessionComponent GetController(ComponentKind kind)
		{
			return components[kind];
		}

		public SessionComponent GetActiveComponent()
		{
			return activeComponent;
		}

		/// <summary>
		/// A screen becomes the active component; a command goes to the active one. False when
		/// neither takes it.
		/// </summary>
		public bool ActivateComponent(ComponentKind kind)
		{
			if (components.TryGetValue(kind, out SessionComponent component))
			{
				activeComponent = component;
				component.Initialize();
				return true;
			}
			return activeComponent != null && activeComponent.HandleMenuAction(kind);
		}

		internal void Receive(NetPacketReader reader)
		{
			client.SetIncoming(reader);
			HandlerId id = (HandlerId)reader.GetByte();
			if (!MessageRouter.Dispatch(id))
			{
				activeComponent?.Dispatch(id);
			}
			reader.Recycle();
		}

		protected virtual void RegisterMessageHandlers()
		{
		}

		protected virtual void RegisterComponents()
		{
		}

		protected virtual void OnSessionStart()
		{
			client.ReadMessage(statusMessage);
		}

		public virtual void ShowSystemMessage(string message)
		{
		}

		public virtual void ShowColoredMessage(string message, string color)
		{
		}

		public virtual void OnJoinRequest(ConnectionRequest request)
		{
		}

		public virtual void OnConnected(ProfileStatusMessage status)
		{
		}

		public virtual void OnIncomingConnection(IPEndPoint remoteEndPoint, NetPacketReader reader, UnconnectedMessageType messageType)
		{
		}

		public virtual void OnConnectionFailed(ProfileStatusMessage status, DisconnectInfo info)
		{
		}
	}
}
