// Stands in for the input library's (Rewired) Player.ControllerHelper.MapHelper: the maps of a player's controllers.
namespace Rewired
{
	public class PlayerMapHelper
	{
		private readonly PlayerControllerHelper controllers;

		internal PlayerMapHelper(PlayerControllerHelper controllers)
		{
			this.controllers = controllers;
		}

		// The first binding of the action on a controller of that type that the player holds; null when none. Every
		// binding is enabled, so skipDisabledMaps skips none.
		public ActionElementMap GetFirstButtonMapWithAction(ControllerType controllerType, int actionId, bool skipDisabledMaps)
		{
			foreach (Controller controller in controllers.all)
			{
				if (controller.type != controllerType)
					continue;
				foreach (ActionElementMap map in controller.maps)
				{
					if (map.actionId == actionId)
						return map;
				}
			}
			return null;
		}
	}
}
