// Stand-in for the game's server: one room, which admits players and spectators and passes the CHNet messages between them.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using CHNet.Core;
using CHNet.Server;
using LiteNetLib;
using LiteNetLib.Utils;

namespace GameServer
{
	/// <summary>
	/// A room: four seats and some spectators, a host (the longest-seated player), the screen the
	/// host has moved the room to, the room's song options, and the members' song libraries, from
	/// which each player learns which of its songs every other player has.
	/// </summary>
	public class Room
	{
		public const int Seats = 4;

		/// <summary>
		/// Messages per second that the room asks its members to send and poll at.
		/// </summary>
		public const int SendRate = 30;

		private readonly NetManager manager;

		private readonly string url;

		private readonly int port;

		private readonly ServerEntry entry;

		private readonly string password;

		private readonly List<Member> members = new List<Member>();

		private readonly Member[] seats = new Member[Seats];

		private int host = -1;

		private ComponentKind screen = ComponentKind.OnlineMenu;

		private EncodedSongOptions options = new EncodedSongOptions { PlaybackSpeed = 1.0, EndEvents = true };

		public Room(string url, string name, int port, string password, int maxPlayers, int maxSpectators)
		{
			this.url = url;
			this.port = port;
			this.password = password;
			entry = new ServerEntry
			{
				ʾʴʸʻʻʻʾʼʺʾʽ = name, ʺʲˀʺʳʹˀʶʾʻʽ = maxPlayers, ʽʹʹʷʴˁˀˀʳʻˀ = maxSpectators,
				ˁʻʻʵʳʺʼʾʼʸʼ = password.Length > 0
			};
			EventBasedNetListener listener = new EventBasedNetListener();
			listener.ConnectionRequestEvent += OnJoin;
			listener.PeerConnectedEvent += OnJoined;
			listener.PeerDisconnectedEvent += (peer, info) => OnLeft(peer);
			listener.NetworkReceiveEvent += OnMessage;
			listener.NetworkReceiveUnconnectedEvent += OnInfoRequest;
			manager = new NetManager(listener) { ChannelsCount = 2, UnconnectedMessagesEnabled = true };
		}

		private IEnumerable<Member> Players => members.Where(m => !m.Spectator);

		public void Start()
		{
			manager.Start(port);
		}

		public void Poll()
		{
			manager.PollEvents();
		}

		public void Stop()
		{
			manager.Stop();
		}

		private void OnInfoRequest(IPEndPoint from, NetPacketReader reader, UnconnectedMessageType type)
		{
			if (reader.GetByte() == (byte)DiscoveryMessage.InfoRequest)
			{
				entry.ʺʵʾˁʺʶʲʴʸʳʳ = Players.Count();
				entry.ʻʶʷʲʻʻʶʵʽʴˀ = members.Count - entry.ʺʵʾˁʺʶʲʴʸʳʳ;
				entry.ʼʹʶʺʸʸʹʻʵʴʺ = entry.ʺʵʾˁʺʶʲʴʸʳʳ < entry.ʺʲˀʺʳʹˀʶʾʻʽ;
				NetDataWriter writer = new NetDataWriter();
				writer.Put((byte)DiscoveryMessage.Info);
				entry.Write(writer);
				manager.SendUnconnectedMessage(writer, from);
			}
			reader.Recycle();
		}

		/// <summary>
		/// The payload is the server URL the client knows, the password, the spectator flag, then a
		/// spectator's name or a player's profile.
		/// </summary>
		private void OnJoin(ConnectionRequest request)
		{
			NetDataReader data = request.Data;
			string clientUrl = data.GetString();
			string given = data.GetString();
			bool spectator = data.GetBool();
			RejectReason? reason = null;
			if (clientUrl != url)
			{
				reason = RejectReason.outdatedVersion;
			}
			else if (password.Length > 0 && given != password)
			{
				reason = RejectReason.wrongPassword;
			}
			else if (!spectator && Players.Count() >= entry.ʺʲˀʺʳʹˀʶʾʻʽ)
			{
				reason = RejectReason.fullPlayers;
			}
			else if (spectator && members.Count(m => m.Spectator) >= entry.ʽʹʹʷʴˁˀˀʳʻˀ)
			{
				reason = RejectReason.fullSpectators;
			}
			else if (spectator && !Players.Any())
			{
				reason = RejectReason.nobodyToSpectate;
			}
			if (reason != null)
			{
				request.Reject(new[] { (byte)reason.Value });
				return;
			}
			Member member = new Member { Spectator = spectator };
			if (spectator)
			{
				// A spectator takes no seat; it is given the last free one as its own index.
				member.Slot = System.Array.FindLastIndex(seats, s => s == null);
			}
			else
			{
				member.Profile = data.GetRemainingBytes();
				member.Slot = System.Array.FindIndex(seats, s => s == null);
				seats[member.Slot] = member;
				if (host < 0)
				{
					host = member.Slot;
				}
			}
			member.Peer = request.Accept();
			member.Peer.Tag = member;
			members.Add(member);
		}

		/// <summary>
		/// The newcomer gets its welcome, the screen in hand and the other players' profiles; the
		/// others get the newcomer's profile.
		/// </summary>
		private void OnJoined(NetPeer peer)
		{
			Member member = (Member)peer.Tag;
			Send(member, new SessionInfo { PlayerIndex = member.Slot, HostIndex = host, GameMode = entry.ʲʺʸʼʴʾʺʴʵʻʶ, PacketsPerSecond = SendRate });
			Send(member, new ComponentMessage { Component = screen });
			Send(member, options);
			foreach (Member other in Players.Where(m => m != member))
			{
				Send(member, new ProfileMessage { PlayerIndex = other.Slot, ProfileData = other.Profile });
			}
			if (!member.Spectator)
			{
				SendToOthers(member, new ProfileMessage { PlayerIndex = member.Slot, ProfileData = member.Profile });
			}
			SendServerInfo();
		}

		private void OnLeft(NetPeer peer)
		{
			if (!(peer.Tag is Member member) || !members.Remove(member))
			{
				return;
			}
			if (!member.Spectator)
			{
				seats[member.Slot] = null;
				SendToOthers(member, new DisconnectMessage { PlayerIndex = member.Slot });
				if (host == member.Slot)
				{
					host = Players.Select(m => m.Slot).DefaultIfEmpty(-1).First();
					SendToOthers(member, new HostMessage { HostIndex = host });
				}
				SendAvailability();
			}
			// An empty room starts again in the lobby.
			if (members.Count == 0)
			{
				screen = ComponentKind.OnlineMenu;
			}
			SendServerInfo();
		}

		private void OnMessage(NetPeer peer, NetPacketReader reader, byte channel, DeliveryMethod method)
		{
			Member member = (Member)peer.Tag;
			HandlerId id = (HandlerId)reader.GetByte();
			switch (id)
			{
				case HandlerId.Profile:
					ProfileMessage profile = Read(reader, new ProfileMessage());
					profile.PlayerIndex = member.Slot;
					if (!profile.IsUpdate)
					{
						member.Profile = profile.ProfileData;
					}
					SendToOthers(member, profile);
					break;
				case HandlerId.Chat:
					ChatMessage chat = Read(reader, new ChatMessage());
					chat.PlayerIndex = member.Slot;
					SendToAll(chat);
					break;
				case HandlerId.PlayerReadyState:
					PlayerReadyState ready = Read(reader, new PlayerReadyState());
					ready.userID = member.Slot;
					ready.playerRole = ready.Slot;
					SendToOthers(member, ready);
					Send(member, new SlotMessage { SelectedSlot = ready.Slot });
					break;
				case HandlerId.RoomInfoRequest:
					Send(member, options);
					break;
				case HandlerId.RoomInfo:
					options = Read(reader, new EncodedSongOptions());
					SendToOthers(member, options);
					break;
				case HandlerId.GameMode:
					GameModeMessage mode = Read(reader, new GameModeMessage());
					entry.ʲʺʸʼʴʾʺʴʵʻʶ = mode.GameMode;
					SendToAll(mode);
					break;
				case HandlerId.SessionStart:
					OnStatus(Read(reader, new ComponentMessage()));
					break;
				case HandlerId.PeerUpdate:
					OnRoomReady(member, Read(reader, new PeerInfo()));
					break;
				case HandlerId.SongSync:
					Send(member, new SyncRequest());
					break;
				case HandlerId.SongHash:
					SongHashPacket hash = Read(reader, new SongHashPacket());
					member.SongCount = hash.SongCount;
					member.Songs.Clear();
					Send(member, new SyncRequest());
					SendAvailability();
					break;
				case HandlerId.SongBatch:
					member.Songs.AddRange(Read(reader, new SongBatchPacket()).Songs);
					SendAvailability();
					break;
				case HandlerId.SongRequest:
					SongRequest song = Read(reader, new SongRequest());
					song.playerID = member.Slot;
					SendToAll(song);
					break;
				case HandlerId.SetlistRequest:
					SendToOthers(member, Read(reader, new SetlistRequest()));
					break;
				case HandlerId.SongStart:
					SongStartPacket state = Read(reader, new SongStartPacket());
					state.PlayerIndex = member.Slot;
					SendToOthers(member, state, method);
					break;
				case HandlerId.GameplayUpdate:
					GameplayUpdatePacket update = Read(reader, new GameplayUpdatePacket());
					update.PlayerIndex = member.Slot;
					SendToOthers(member, update, method);
					break;
				case HandlerId.SongData:
					SongDataPacket stats = Read(reader, new SongDataPacket());
					stats.PlayerIndex = member.Slot;
					SendToOthers(member, stats);
					break;
				case HandlerId.SongEnd:
					SongEndPacket end = Read(reader, new SongEndPacket());
					end.PlayerIndex = member.Slot;
					SendToOthers(member, end);
					break;
			}
			reader.Recycle();
		}

		/// <summary>
		/// A screen becomes the room's screen and clears everyone's readiness; any other command
		/// only passes on.
		/// </summary>
		private void OnStatus(ComponentMessage status)
		{
			// Start begins the setlist: the room goes on to the song.
			if (status.Component <= ComponentKind.EndOfSong || status.Component == ComponentKind.Start)
			{
				screen = status.Component == ComponentKind.Start ? ComponentKind.Gameplay : status.Component;
				members.ForEach(m => m.Ready = false);
			}
			SendToAll(status);
		}

		/// <summary>
		/// In a song, once every player is ready, all get the shared start signal (player index 5).
		/// </summary>
		private void OnRoomReady(Member member, PeerInfo info)
		{
			info.playerID = member.Slot;
			member.Ready = true;
			SendToOthers(member, info);
			if (screen == ComponentKind.Gameplay && Players.All(m => m.Ready))
			{
				members.ForEach(m => m.Ready = false);
				SendToAll(new SongStartPacket { PlayerIndex = 5 });
			}
		}

		/// <summary>
		/// Once every player's library is in, each gets one flag per song, in the order it sent
		/// them: whether every other player has it.
		/// </summary>
		private void SendAvailability()
		{
			List<Member> players = Players.ToList();
			if (!players.All(m => m.HasLibrary))
			{
				return;
			}
			foreach (Member player in players)
			{
				bool[] flags = player.Songs.Select(song => players.All(other => other == player || other.Songs.Contains(song))).ToArray();
				Send(player, new OnlineAvailabilityMessage { Count = flags.Length, Flags = flags });
			}
		}

		private void SendServerInfo()
		{
			SendToAll(new ServerInfoMessage { AvailablePorts = new[] { (short)port }, Spectators = members.Count(m => m.Spectator) });
		}

		private static T Read<T>(NetDataReader reader, T message) where T : NetMessage
		{
			message.Deserialize(reader);
			return message;
		}

		private static void Send(Member member, NetMessage message, DeliveryMethod method = DeliveryMethod.ReliableOrdered)
		{
			NetDataWriter writer = new NetDataWriter();
			writer.Put((byte)message.Id);
			message.Serialize(writer);
			member.Peer.Send(writer, 0, method);
		}

		private void SendToAll(NetMessage message)
		{
			members.ForEach(m => Send(m, message));
		}

		private void SendToOthers(Member sender, NetMessage message, DeliveryMethod method = DeliveryMethod.ReliableOrdered)
		{
			foreach (Member member in members.Where(m => m != sender))
			{
				Send(member, message, method);
			}
		}
	}
}
