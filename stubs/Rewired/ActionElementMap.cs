// Stands in for the input library's (Rewired) ActionElementMap: one binding of a controller element (a key, or a
// custom controller's axis) to an action id.
using UnityEngine;

namespace Rewired
{
	public class ActionElementMap
	{
		public int actionId;

		// The key of a keyboard binding; None for other controllers.
		public KeyCode keyCode;

		// The element's name: the key's name, or the custom controller's axis name.
		public string elementIdentifierName;

		public ActionElementMap(int actionId, KeyCode keyCode, string elementIdentifierName)
		{
			this.actionId = actionId;
			this.keyCode = keyCode;
			this.elementIdentifierName = elementIdentifierName;
		}
	}
}
