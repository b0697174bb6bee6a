// Stand-in for the game's server: one connection to a room, a player or a spectator.
using System.Collections.Generic;
using LiteNetLib;
using StrikeCore;

namespace GameServer
{
	public class Member
	{
		public NetPeer Peer;

		public int Slot;

		public bool Spectator;

		public byte[] Profile;

		public bool Ready;

		public int SongCount = -1;

		public readonly List<SongHash> Songs = new List<SongHash>();

		public bool HasLibrary => SongCount >= 0 && Songs.Count >= SongCount;
	}
}
