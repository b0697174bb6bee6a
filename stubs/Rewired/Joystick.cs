// Stands in for the input library's (Rewired) Joystick: a guitar controller plugged in for players 1-3. The terminal
// has none, so a joystick's buttons are keys (README, joysticks), the same keys for the three, told apart by the
// modifier held with them: none for player 1, LeftControl for player 2, LeftAlt for player 3.
using UnityEngine;

namespace Rewired
{
	public sealed class Joystick : Controller
	{
		private readonly KeyCode modifier;

		internal Joystick(KeyCode modifier) : base(ControllerType.Joystick)
		{
			this.modifier = modifier;
		}

		internal override float GetElementValue(ActionElementMap map)
		{
			bool control = Input.GetKey(KeyCode.LeftControl);
			bool alt = Input.GetKey(KeyCode.LeftAlt);
			return Input.GetKey(map.keyCode) && control == (modifier == KeyCode.LeftControl) && alt == (modifier == KeyCode.LeftAlt) ? 1f : 0f;
		}
	}
}
