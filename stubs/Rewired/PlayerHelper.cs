// Stands in for the input library's (Rewired) ReInput.PlayerHelper: the game's players, one a seat.
using System.Collections.Generic;

namespace Rewired
{
	public class PlayerHelper
	{
		public readonly List<Player> AllPlayers = new List<Player>();

		internal PlayerHelper(int count)
		{
			for (int i = 0; i < count; i++)
				AllPlayers.Add(new Player());
		}

		public Player GetPlayer(int playerId)
		{
			return AllPlayers[playerId];
		}
	}
}
