// Stands in for the input library's (Rewired) ReInput.ControllerHelper: the keyboard, and the custom controllers
// the game creates from the definitions of its input configuration.
using System.Collections.Generic;

namespace Rewired
{
	public class ControllerHelper
	{
		public readonly Keyboard Keyboard = new Keyboard();

		private readonly Dictionary<int, Dictionary<string, int>> customDefinitions;

		internal ControllerHelper(Dictionary<int, Dictionary<string, int>> customDefinitions)
		{
			this.customDefinitions = customDefinitions;
		}

		public CustomController CreateCustomController(int sourceId)
		{
			if (!customDefinitions.TryGetValue(sourceId, out Dictionary<string, int> axes))
				throw new System.ArgumentException("No custom controller definition " + sourceId);
			return new CustomController(axes);
		}
	}
}
