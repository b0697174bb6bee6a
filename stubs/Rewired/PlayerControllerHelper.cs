// Stands in for the input library's (Rewired) Player.ControllerHelper: the controllers a player holds.
using System.Collections.Generic;

namespace Rewired
{
	/// <summary>
	/// Lists a player's controllers without duplicates; adding one can first remove it from every
	/// player.
	/// </summary>
	public class PlayerControllerHelper
	{
		internal readonly List<Controller> all = new List<Controller>();

		public readonly PlayerMapHelper maps;

		internal PlayerControllerHelper()
		{
			maps = new PlayerMapHelper(this);
		}

		public void AddController(Controller controller, bool removeFromOtherPlayers)
		{
			if (removeFromOtherPlayers)
			{
				foreach (Player other in ReInput.players.AllPlayers)
					other.controllers.RemoveController(controller);
			}
			if (!all.Contains(controller))
				all.Add(controller);
		}

		public void RemoveController(Controller controller)
		{
			all.Remove(controller);
		}
	}
}
